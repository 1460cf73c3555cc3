/*
 * A FIFO queue built as a linked list that always starts with a dummy node. Head points at the
 * dummy, and the first real value sits in Head.ptr.next. enqueue links a new node after the last
 * one, while deque takes the value after the dummy and swings Head forward, so that node becomes
 * the new dummy. Each pointer carries a counter that grows on every swing and is compared together
 * with ptr to check that a snapshot is still current. Either operation moves a lagging Tail
 * forward before continuing.
 */
using System.Threading;

namespace GameEngine.Threading
{
    public class TLockFreeQueue<T>
    {
        class CSLFQNode
        {
            public T value;
            public CSLFQPointer next;
        }

        struct CSLFQPointer
        {
            public CSLFQNode ptr;
            public long count;

            public CSLFQPointer(CSLFQPointer p)
            {
                ptr = p.ptr;
                count = p.count;
            }

            public CSLFQPointer(CSLFQNode node, long c)
            {
                ptr = node;
                count = c;
            }
        }

        private CSLFQPointer Head;
        private CSLFQPointer Tail;

        public TLockFreeQueue()
        {
            CSLFQNode node = new CSLFQNode();
            Head.ptr = Tail.ptr = node;
        }

        /// <summary>
        /// Only ptr is compared and swapped atomically; count is written afterwards with a separate
        /// exchange.
        /// </summary>
        private bool CAS(ref CSLFQPointer destination, CSLFQPointer compared, CSLFQPointer exchange)
        {
            if (compared.ptr == Interlocked.CompareExchange<CSLFQNode>(ref destination.ptr, exchange.ptr, compared.ptr))
            {
                Interlocked.Exchange(ref destination.count, exchange.count);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns false and leaves t unchanged when the queue is empty. The value is read before
        /// the Head swing because, once Head moves, another dequeue may advance past that node.
        /// </summary>
        public bool deque(ref T t)
        {
            CSLFQPointer old;
            bool bWhile = true;
            while (bWhile)
            {
                old = Head;
                CSLFQPointer tail = Tail;
                CSLFQPointer next = old.ptr.next;

                // Re-reads Head so that next is used only if Head did not change while the
                // snapshot was taken.
                if (old.count == Head.count && old.ptr == Head.ptr)
                {
                    // When Head equals Tail but next is set, an enqueue has linked a node without
                    // moving Tail yet; Tail is helped forward and the loop retries.
                    if (old.ptr == tail.ptr)
                    {
                        if (next.ptr == null)
                        {
                            return false;
                        }
                        CAS(ref Tail, tail, new CSLFQPointer(next.ptr, tail.count + 1));
                    }
                    else
                    {
                        t = next.ptr.value;
                        if (CAS(ref Head, old, new CSLFQPointer(next.ptr, old.count + 1)))
                        {
                            bWhile = false;
                        }
                    }
                }
            }

            return true;
        }

        public void enqueue(T t)
        {
            CSLFQNode node = new CSLFQNode();
            node.value = t;

            bool bWhile = true;
            while (bWhile)
            {
                CSLFQPointer tail = Tail;
                CSLFQPointer next = tail.ptr.next;

                if (tail.count == Tail.count && tail.ptr == Tail.ptr)
                {
                    if (next.ptr == null)
                    {
                        // Links the node only if the last node's next is still empty. After a
                        // successful link, this method returns without moving Tail; a later
                        // enqueue or deque advances it.
                        if (CAS(ref tail.ptr.next, next, new CSLFQPointer(node, next.count + 1)))
                        {
                            bWhile = false;
                        }
                    }
                    else
                    {
                        CAS(ref Tail, tail, new CSLFQPointer(next.ptr, tail.count + 1));
                    }
                }
            }
        }
    }
}
