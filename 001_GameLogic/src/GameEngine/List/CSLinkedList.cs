/*
 * Adds items at the tail of a LinkedList<T> and lets foreach walk it while items are being
 * removed. Every GetEnumerator call returns the same enumerator, reset to the head. Remove tells
 * that enumerator about the item first, so a walk in progress steps past it instead of landing on
 * an unlinked node. Clear drops the enumerator, so the next walk starts with a fresh one.
 */
using System.Collections.Generic;
using System.Collections;

namespace GameEngine.List
{
    class CSLinkedList<T> : IEnumerable
    {
        LinkedList<T> m_list;
        /// <summary>
        /// Created by the first GetEnumerator call and then shared by every later walk, so two
        /// nested walks over one list move a single position.
        /// </summary>
        CSLinkedListEnumerator<T> m_enumerator;

        public CSLinkedList()
        {
            m_list = new LinkedList<T>();
        }

        public void Add(T item)
        {
            m_list.AddLast(item);
        }

        public bool Contains(T value)
        {
            return m_list.Contains(value);
        }

        /// <summary>
        /// The enumerator is told before the node is unlinked, while m_nextNode.Next is still
        /// valid; LinkedList&lt;T&gt;.Remove clears the removed node's links, so doing it
        /// afterwards would end the walk early.
        /// </summary>
        public bool Remove(T item)
        {
            if (m_enumerator != null)
            {
                m_enumerator.Remove(item);
            }
            return m_list.Remove(item);
        }

        public IEnumerator GetEnumerator()
        {
            if (m_enumerator == null)
            {
                m_enumerator = new CSLinkedListEnumerator<T>(m_list);
            }
            else
            {
                m_enumerator.Reset();
            }

            return m_enumerator;
        }

        public int Count
        {
            get { return m_list.Count; }
        }

        public void Clear()
        {
            m_list.Clear();
            if (m_enumerator != null)
            {
                m_enumerator.Reset();
                m_enumerator = null;
            }
        }
    }

    partial class CSLinkedListEnumerator<T> : IEnumerator
    {
        LinkedList<T> m_list;
        LinkedListNode<T> m_nextNode;
        
        public CSLinkedListEnumerator(LinkedList<T> list)
        {
            m_list = list;
            m_nextNode = list.First;
        }

        /// <summary>
        /// Only tests whether a node is left; the step forward happens in Current, so each MoveNext
        /// must be followed by exactly one read of Current.
        /// </summary>
        public bool MoveNext()
        {
            return (m_nextNode != null);
        }

        public void Reset()
        {
            m_nextNode = m_list.First;
        }

        public void Remove(T item)
        {
            // Steps past the node that is about to be removed, so the walk goes on from its successor.
            if (m_nextNode != null && EqualityComparer<T>.Default.Equals(m_nextNode.Value, item))
            {
                m_nextNode = m_nextNode.Next;
            }
        }

        /// <summary>
        /// Returns the pending node's value and moves on to its successor; for a list 1,2 the first
        /// read gives 1 and leaves node 2 pending.
        /// </summary>
        public object Current
        {
            get
            {
                LinkedListNode<T> curNode = m_nextNode;
                m_nextNode = m_nextNode.Next;
                return curNode.Value;
            }
        }
    }
}
