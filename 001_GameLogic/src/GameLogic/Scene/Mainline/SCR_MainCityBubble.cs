/*
 * Shows a speech bubble on one main-city hero at a time, chosen at random among the heroes that
 * have an equipment prompt. Heroes register a name and transform through AddHero and leave through
 * RemoveHero. Update re-picks every m_fPreShowBubbleTime seconds by calling SetBubbleInfo, then
 * moves this object under the chosen hero's transform and fills the sprite and label, or hides the
 * bubble if no hero qualifies. Setting m_fLastSetBubbleTime to -999 forces a re-pick on the next
 * frame, which AddHero, RemoveHero and RefreshBubble use. The goto button opens the hero window
 * for the hero currently showing the bubble.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLogic.InitData;
using GameLogic.Config;

namespace GameLogic.Scene.Mainline
{
    class SCR_MainCityBubble : MonoBehaviour
    {
        public GameObject _goBubble;
        public UISprite _spriteImg;
        public UILabel _labelBubble;
        public GameObject _goGotoBtn;

        private string m_sBubbleDes = "";
        /// <summary>
        /// Scratch map from hero name to candidate texts, filled and emptied within each
        /// SetBubbleInfo call.
        /// </summary>
        private Dictionary<string, List<string>> m_dictHeroBuble;
        private List<string> m_lstHeroName;
        private Dictionary<string, Transform> m_dictHeroPos;
        private Transform m_tr;

        private float m_fPreShowBubbleTime = 10f;
        /// <summary>
        /// At -999, Time.time minus this exceeds 10 from the first frame, so the first Update picks
        /// a bubble at once.
        /// </summary>
        private float m_fLastSetBubbleTime = -999;

        /// <summary>
        /// Hero the bubble belongs to; it is kept from the last successful pick and used only while
        /// m_sBubbleDes is non-empty.
        /// </summary>
        private string m_sBubbleSolider;

        void Awake()
        {
            m_dictHeroBuble = new Dictionary<string, List<string>>();
            m_dictHeroPos = new Dictionary<string, Transform>();
            m_lstHeroName = new List<string>();

            m_tr = _goBubble.transform;
            _goBubble.SetActive(false);
            UIEventListener.Get(_goGotoBtn).onClick = OnClickGoToBtn;
        }

        public void AddHero(string sHeroName, Transform transHero)
        {
            m_lstHeroName.Add(sHeroName);
            // Dictionary.Add throws on a name that is already registered, so each hero may be
            // added only once until it is removed.
            m_dictHeroPos.Add(sHeroName, transHero);
            if (m_sBubbleDes.Length == 0)
            {
                m_fLastSetBubbleTime = -999;
            }
        }

        public void RemoveHero(string sHeroName)
        {
            if (m_sBubbleSolider == sHeroName)
            {
                // Detaching before hiding keeps the bubble object from staying under the departing
                // hero's transform.
                this.transform.parent = null;
               _goBubble.SetActive(false);
                m_fLastSetBubbleTime = -999;
            }
            m_lstHeroName.Remove(sHeroName);
            m_dictHeroPos.Remove(sHeroName);
        }


        private void OnClickGoToBtn(GameObject go)
        {
            InitCreateModel();
            SCR_HeroMainMgr.ShowHeroMainWnd(m_sBubbleSolider);
        }

        public void InitCreateModel()
        {
            // Creation is skipped whenever an SCR_CreateModel instance already exists.
            if (SCR_CreateModel.f_instance == null)
            {
                GameObject goModelShowObj = new GameObject("ModelShowObj");
                goModelShowObj.transform.localPosition = Vector3.zero;
                goModelShowObj.transform.localScale = new Vector3(1f, 1f, 1f);
                goModelShowObj.transform.localEulerAngles = Vector3.zero;
                SCR_CreateModel script = goModelShowObj.AddComponent<SCR_CreateModel>();
                script.Init();
            }
        }

        void Update()
        {
            if (Time.time - m_fLastSetBubbleTime > m_fPreShowBubbleTime)
            {
                SetBubbleInfo();
                if (m_sBubbleDes != null && m_sBubbleDes.Length > 0)
                {
                    this.transform.parent = m_dictHeroPos[m_sBubbleSolider];
                    this.transform.localPosition = Vector3.zero;
                    transform.localScale = Vector3.one;
                    _goBubble.SetActive(true);

                    _spriteImg.spriteName = CSCardSpriteCfg.GetData(m_sBubbleSolider).f_sSelectSprite;
                    _labelBubble.text = m_sBubbleDes;
                }
                else
                {
                    _goBubble.SetActive(false);
                }
                m_fLastSetBubbleTime = Time.time;
            }
        }

        private void SetBubbleInfo()
        {
            m_sBubbleDes = "";
            if (m_lstHeroName == null || m_lstHeroName.Count == 0)
            {
                return;
            }

            for (int i = 0; i < m_lstHeroName.Count; i++)
            {
                string sHeroName = m_lstHeroName[i];

                List<string> lst = new List<string>();
                // Slots 1 to 4 are checked in order, and the first slot whose state is 2 adds the
                // configured equipment text, so each hero gets at most one entry.
                for (int j = 1; j <= 4; j++)
                {
                    int iIndex = CSInitEquipMsgGuide.RetEquipState(sHeroName, j);
                    if (iIndex == 2)
                    {
                        lst.Add(Config.CSMainLineStrValueCfg.GetData("装备气泡").SContent);
                        break;
                    }
                }

                if (lst.Count > 0)
                {
                    m_dictHeroBuble[sHeroName] = lst;
                }
            }

            if (m_dictHeroBuble.Count > 0)
            {
                // Random.Range with ints excludes the upper bound; with three candidates and
                // iIndex 1, the loop skips the first entry and picks the second in enumeration
                // order.
                int iIndex = UnityEngine.Random.Range(0, m_dictHeroBuble.Count);
                List<string> lstBubble = null;
                foreach (KeyValuePair<string, List<string>> item in m_dictHeroBuble)
                {
                    if (iIndex <= 0)
                    {
                        m_sBubbleSolider = item.Key;
                        lstBubble = item.Value;
                        break;
                    }
                    else
                    {
                        iIndex--;
                    }
                }

                if (lstBubble != null && lstBubble.Count > 0)
                {
                    int iBubbleIndex = UnityEngine.Random.Range(0, lstBubble.Count);
                    m_sBubbleDes = lstBubble[iBubbleIndex];
                }

                foreach (KeyValuePair<string, List<string>> item in m_dictHeroBuble)
                {
                    lstBubble.Clear();
                }
                m_dictHeroBuble.Clear();
             }
        }

        public void RefreshBubble()
        {
            m_fLastSetBubbleTime = -999;
        }

   }

}
