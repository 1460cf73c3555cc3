/*
 * The Unity behaviour that runs the stress test. Awake publishes the instance. Start builds one
 * unit set per connection ID, each holding a login unit followed by a card unit. The start button
 * launches every set's chain through coroutines, and the test units read the target address and
 * port from this instance.
 */
using GameEngine.NetWork.TCP;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameEngine.Tick;

namespace GameLogic.StressTest
{
    public class CSStressTestApp : MonoBehaviour
    {
        #region 测试IP地址，端口和发包间隔，需要客户自己修改

        string ip = "127.0.0.1";
        /// <summary>
        /// 测试IP地址, 可以换成外网
        /// </summary>
        public string f_ip
        {
            get { return ip; }
        }

        int port = 55520;

        /// <summary>
        /// 测试端口
        /// </summary>
        public int f_port
        {
            get { return port; }
        }

        #endregion

        #region 其它变量：静态实例、最大链接数， 建议不变

        /// <summary>
        /// 全局静态实例
        /// </summary>
        public static CSStressTestApp f_Inst;

        /// <summary>
        /// 最大链接数
        /// </summary>
        public int m_uMaxConn;
        #endregion

        void Awake()
        {
            // Awake runs before any Start, so units can read f_ip and f_port through f_Inst.
            f_Inst = this;
        }

        void Start()
        {
            // This count must be set before registration, and it also bounds BeginTest, so both
            // use keys 0 to 199.
            m_uMaxConn = 200;
            RegisterTestUnit();
        }

        void OnGUI()
        {
            GUI.skin.button.fontSize = 30;
            GUI.skin.label.fontSize = 30;

            //开始测试按钮
            if (GUI.Button(new Rect(0, 0, 300, 100), "开始测试"))
            {
                StartCoroutine("BeginTest");
            }
            if (GUI.Button(new Rect(0, 120, 300, 100), "终止测试"))
            {
                // This only stops coroutines on this behaviour; open connections and registered
                // ticks carry on.
                StopAllCoroutines();
            }
        }

        IEnumerator BeginTest()
        {
            // 循环连接
            for (UInt16 a = 0; a < m_uMaxConn; a++)
            {
                // The loop value is both the dictionary key and the connection ID given to each
                // set.
                StartCoroutine(CSTestUnitSetMgr.f_Inst.f_dicTestUnitSet[a].TestCoroutine());
            }
            yield return new WaitForSeconds(0f);
        }

        void RegisterTestUnit()
        {
            /***********此流程为压测单元，可以自行组装测试单元流程*************/
            for (UInt16 a = 0; a < m_uMaxConn; a++)
            {
                CSTestUnitSet curTestSet = new CSTestUnitSet(a);
                // The order of these calls sets the chain order: login first, then the card unit.
                curTestSet.AddTestUnit<CSLoginTestUnit>(new CSLoginTestUnit());
                curTestSet.AddTestUnit<CSSalveTestUnit>(new CSSalveTestUnit());
                // Dictionary.Add throws if a set for this ID is already registered.
                CSTestUnitSetMgr.f_Inst.f_dicTestUnitSet.Add(a, curTestSet);
            }
            /***********此流程为压测单元，可以自行组装测试单元流程*************/
        }
    }
}
