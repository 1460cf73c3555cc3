/*
 * Keeps a static list of update observers and calls each one's OnUpdate when OnUpdate runs, which
 * SCR_UpdateMgr does once per frame. Registering the same observer twice logs an error and keeps
 * one entry. Reset empties the list.
 */
using System.Collections.Generic;
using UnityEngine;

using GameEngine.List;

namespace GameLogic.Scene.BattleScene.Update
{
    //通过观察者模式改变方法的输入。

    public class CSUpdateMgr
    {
        private static CSLinkedList<IUpdateObserver> m_lstUpdateObserver = new CSLinkedList<IUpdateObserver>();

        //得到update
        public static void RegisterUpdate(IUpdateObserver observer)
        {
            if (m_lstUpdateObserver.Contains(observer))
            {
                Debug.LogError("多次注册Update" + observer.ToString());
                return;
            }
            m_lstUpdateObserver.Add(observer);
        }
        //移除update
        public static void UnRegisterUpdate(IUpdateObserver observer)
        {
            m_lstUpdateObserver.Remove(observer);
        }

        //在mono中用这个更新了。
        public static void OnUpdate()
        {
            foreach (IUpdateObserver observer in m_lstUpdateObserver)
            {
                observer.OnUpdate();
            }
        }

        public static void Reset()
        {
            m_lstUpdateObserver.Clear(); 
        }
     }
}
