/*
 * Places soldier markers on a minimap strip, keeps them updated, and fades the strip out on
 * request. A soldier's distance from the player's fort, taken as a fraction of the distance
 * between the forts, picks a point on the line between the two fort sign transforms captured in
 * Awake. The fort world positions stay unknown until the first InitSoldierSign call supplies them,
 * so a sign must be created through it before UpdateSoldierSign is used. Fading runs in Update
 * while HideMiniMap's flag is set, and ShowMiniMap cancels it.
 */
using UnityEngine;
using GameLogic.Common;
using GameLogic.Config;

namespace GameLogic.UI.RoadSignAndMiniMap
{
    public class SCR_MiniMapController : MonoBehaviour
    {
        public static SCR_MiniMapController _instance;

        public Transform _playerFortSignTrans;
        public Transform _enemyFortSignTrans;
        public Transform _playerFortMap;
        public Transform _enemyFortMap;

        /// <summary>
        /// World positions of the player's fort and the enemy's fort. Both being Vector3.zero means
        /// they are not known yet.
        /// </summary>
        Vector3 m_playerFortPos;
        Vector3 m_enemyFortPos;
        Vector3 m_playerFortSignPos;
        Vector3 m_enemyFortSignPos;

        private float m_fMoveSpeed = 1;  //单位时间内的渐变值
        private float m_fMoveTime = 0.5f;    //渐隐过程的时长(由策划给出)
        private bool m_bIsStartHide = false; //开始渐隐
        private void Awake()
        {
            _instance = this;

            //获取当初始状态下基地的标记位置
            m_playerFortSignPos = _playerFortSignTrans.position;
            m_enemyFortSignPos = _enemyFortSignTrans.position;

            //初始化各自塔的真实位置
            m_playerFortPos = Vector3.zero;
            m_enemyFortPos = Vector3.zero;
        }

        void Start()
        {
            m_fMoveTime = CSBattleValueCfg.GetData("点击屏幕出现的渐隐渐现的统一时间").f_fNum;
            // This is the alpha lost per second, so a full fade lasts the configured time; for
            // example, 0.5 s gives 2 per second.
            m_fMoveSpeed = 1/m_fMoveTime;
        }

        void Update()
        {
            if(m_bIsStartHide)
            {
                GraduallyHide();
            }
        }

        /// <summary>
        /// 新生成兵位标记
        /// </summary>
        /// <param name="sSoldierName">兵名</param>
        /// <param name="soldierPos">生成位置</param>
        /// <param name="bPlayer">是否玩家出兵</param>
        /// <param name="playerFortPos">出兵方的塔的位置</param>
        /// <param name="enemyFortPos">对方的塔的位置</param>
        /// <returns></returns>
        public GameObject InitSoldierSign(string sSoldierName, Vector3 soldierPos, bool bPlayer, Vector3 playerFortPos, Vector3 enemyFortPos)
        {
            GameObject goSoldierSign = null;
            if (bPlayer)
            {
                goSoldierSign = CSPrefabMgr.CreateGameObject("PlayerSign");
            }
            else
            {
                goSoldierSign = CSPrefabMgr.CreateGameObject("EnemySign");
            }
            goSoldierSign.transform.parent = gameObject.transform;
            goSoldierSign.transform.position = Vector3.zero;
            goSoldierSign.transform.localScale = new Vector3(1, 1, 1);
            // The fort positions come from the first sign created. When the enemy spawns a
            // soldier, its own fort arrives as playerFortPos, so the two values are swapped.
            if (m_playerFortPos == Vector3.zero && m_enemyFortPos == Vector3.zero)
            {/*若两座塔的位置还未取得，则取得*/
                if (bPlayer)
                {
                    m_playerFortPos = playerFortPos;
                    m_enemyFortPos = enemyFortPos;
                }
                else
                {
                    m_playerFortPos = enemyFortPos;
                    m_enemyFortPos = playerFortPos;
                }
            }
            goSoldierSign.transform.position = SetSoldierSignPos(soldierPos);
            return goSoldierSign;
        }

        /// <summary>
        /// 更新兵种路标
        /// </summary>
        /// <param name="transSign"></param>
        /// <param name="soldierPos"></param>
        public void UpdateSoldierSign(Transform transSign, Vector3 soldierPos)
        {
            Vector3 signPos = SetSoldierSignPos(soldierPos);
            transSign.position = signPos;
            // Zeroes the local y so the sign stays on the parent's baseline.
            transSign.localPosition -= Vector3.up * transSign.localPosition.y;
        }

        public void CancelSoldierSign(GameObject soldierSign)
        {
            Destroy(soldierSign);
        }
        /// <summary>
        /// SetSoldierSignPos
        /// 设置兵的路标地图位置
        /// </summary>
        /// <param name="soldierPos"></param>
        private Vector3 SetSoldierSignPos(Vector3 soldierPos)
        {
            float fPercent;
            Vector3 signPos;
            // Example: forts at (10,0,0) and (110,0,0) with a soldier at (60,0,0) give a fraction
            // of 50/100 = 0.5, so the sign sits halfway between the fort signs. Distances are full
            // 3D lengths, so a sideways offset also counts, and a soldier beyond the enemy fort
            // gives a fraction above 1.
            fPercent = (soldierPos - m_playerFortPos).magnitude / (m_enemyFortPos - m_playerFortPos).magnitude;
            signPos = m_playerFortSignPos + fPercent * (m_enemyFortSignPos - m_playerFortSignPos);
            // Equal fort positions make the fraction 0/0. This only logs the NaN and still returns
            // it.
            if (float.IsNaN(signPos.x) || float.IsNaN(signPos.y) || float.IsNaN(signPos.z))
            {
                Debug.Log("NAN");
            }
            return signPos;
        }

        string SelectSoldierImage(string sSoldierName, bool bPlayer)
        {
            CSCardSpriteCfg csCardSpriteCfg = CSCardSpriteCfg.GetData(sSoldierName);
            return csCardSpriteCfg.f_sNormalSprite;
        }

        //渐隐过程的处理函数，在Update中一直被调用
        void GraduallyHide()
        {
            float fCurAlpha = gameObject.GetComponent<UIWidget>().alpha;
            if (fCurAlpha > 0f)
            {
                // The flag is cleared on the first frame that finds alpha at or below zero.
                fCurAlpha -= m_fMoveSpeed * Time.deltaTime;
                gameObject.GetComponent<UIWidget>().alpha = fCurAlpha;
                return;
            }
            m_bIsStartHide = false;
        }

        //下面两个外部调用的可视化函数
        /// <summary>
        /// 可视化小地图
        /// </summary>
        public void ShowMiniMap()
        {
            // Clearing the flag first stops a running fade from lowering the restored alpha on the
            // next Update.
            m_bIsStartHide = false;
            gameObject.GetComponent<UIWidget>().alpha = 1f;
        }

        /// <summary>
        /// 隐藏小地图
        /// </summary>
        public void HideMiniMap()
        {
            m_bIsStartHide = true;
        }
    }
}
