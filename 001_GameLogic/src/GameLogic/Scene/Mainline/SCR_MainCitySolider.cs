/*
 * Drives one hero model wandering the main city: it sizes and places the model from config, maps
 * action states to the model's animation clips, and shows a speech bubble hinting what the hero
 * can do next. Awake creates the model's own bubble object, hidden. Init, called right after the
 * component is added, fills in config, collider, position and animations and arms the bubble
 * timers. Update then rebuilds the hint every five seconds through SetBubbleInfo and hides the
 * bubble three seconds after showing it. The action-to-clip map is shared per prefab through
 * SCR_Character.m_DataAllPrefabAniNum.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using GameEngine;
using GameEngine.Pool;
using GameLogic.Config;
using GameLogic.Common;
using GameLogic.InitData;
using GameLogic.ConcretEntity.Character;

namespace GameLogic.Scene.Mainline
{
    class SCR_MainCitySolider : MonoBehaviour
    {
        string m_sSoliderName;
        string m_sBubbleDes;
        /// <summary>
        /// Maps an EActionState value, as int, to a clip index in m_aniState; InitAniState may
        /// replace it with the shared per-prefab map.
        /// </summary>
        private Dictionary<int, int> m_DataPrefabAniNum = new Dictionary<int,int>();   
        
        private SphereCollider m_Collider;
        private Rigidbody m_Rigidbody;
        
        private AnimationState[] m_aniState;
        private string[] m_aniName;
        private Animation m_animation;

        CSSoldierCfg m_soliderCfg;
        CSResSoldierScaleCfg m_scalCfg;
        float m_fSpeed = 1;

        GameObject m_goBubble;
        UILabel m_labelBubble;
        float m_fChangeTargetTime = 10;

        float m_fCelebrateLenght = 2;
        float m_fStandLenght = 2;
        float m_fShowTime = 2;
        float m_fStandTime = 2;
		
        private List<string> m_lstBubbleDes = new List<string>();
        private float m_fShowBubbleTime = 3;
        private float m_fPreShowBubbleTime = 5;
        /// <summary>
        /// Both timers start at 999 and Init sets them to -999. Before Init, Time.time minus 999 is
        /// negative for the first 999 s of play, so Update does nothing. Right after Init, the
        /// first Update rebuilds the bubble at once.
        /// </summary>
        private float m_fLastShowBubbleTime = 999;
        private float m_fLastSetBubbleTime = 999;

        Transform m_tr;
        Transform m_transCamera;

        private float m_fPosY;

        public bool _Log;
        private bool m_bClick;
        void Awake()
        {
            // Each hero gets its own bubble object, parented to the main-line root when one exists
            // and hidden until Update shows it.
            m_goBubble = CSPrefabMgr.CreateGameObject("MainCityBubble");
            m_labelBubble = m_goBubble.GetComponentInChildren<UILabel>();
            if (SCR_MainLineRoot.f_instance != null)
            {
                m_goBubble.transform.parent = SCR_MainLineRoot.f_instance.f_transfrom;
            }
			
            m_goBubble.SetActive(false);
        }

        public void Init(string sHeroName, CSSoldierCfg soliderCfg)
        {
            m_sSoliderName = sHeroName;

            m_scalCfg = CSResSoldierScaleCfg.GetData(m_sSoliderName);
            gameObject.transform.localScale = Vector3.one * m_scalCfg.f_fModelScaleInMainCity;

            m_soliderCfg = soliderCfg;

            // A trigger sphere is sized by the config radius and lifted by that radius so its
            // bottom sits at the model's pivot. The kinematic, gravity-free rigidbody keeps
            // physics from moving the model.
            m_Collider = gameObject.AddComponent<SphereCollider>();
            m_Rigidbody = gameObject.AddComponent<Rigidbody>();
            m_Rigidbody.useGravity = false;

            m_tr = gameObject.transform;

            m_Collider.center = Vector3.up * m_scalCfg.f_fRvoRadius;
            m_Collider.radius = m_scalCfg.f_fRvoRadius;
            m_Collider.isTrigger = true;
            m_Rigidbody.isKinematic = true;

            // Soldiers of the sky type hover at height 8 and all others at 1.7; InitPosition reads
            // this height, so it must be set first.
            m_fPosY = soliderCfg.f_sSoliderType == "天空" ? 8f : 1.7f;
            InitPosition();

            // Config speed is divided by 100, e.g. 250 gives 2.5, which scales the run animation
            // speed in PlayAni.
            m_fSpeed = soliderCfg.f_fMoveSpeedInMainCity / 100;
            InitAniState(soliderCfg.prefabName);
            m_fChangeTargetTime = UnityEngine.Random.Range(9f, 11f);
			
            m_transCamera = GameObject.FindGameObjectWithTag("MainCamera").transform;

            m_fLastShowBubbleTime = -999;
            m_fLastSetBubbleTime = -999;
        }

        private void InitPosition()
        {
            // Random spot with x in -45..5 and z in -30..0, facing yaw -180.
            float fX = UnityEngine.Random.Range(5f, 55f) - 50f;
            float fZ = UnityEngine.Random.Range(0f, 30f) - 30f;
            f_vec3Positon = new Vector3(fX, m_fPosY, fZ);
            m_tr.localEulerAngles = new Vector3(0, -180f, 0);
        }

        void InitAniState(string sPrefabName)
        {
            m_animation = gameObject.GetComponent<Animation>();
            m_aniState = new AnimationState[m_animation.GetClipCount()];
            m_aniName = new string[m_animation.GetClipCount()];

            int index = 0;
            foreach (AnimationState state in m_animation)
            {
                // Only the first instance of a prefab builds the map; later instances take the
                // cached dictionary below, which is one object shared by all instances of that
                // prefab.
                if (!SCR_Character.m_DataAllPrefabAniNum.ContainsKey(sPrefabName))
                {
                    // The text after '@' names the action; without '@', IndexOf returns -1 and the
                    // whole clip name is used.
                    int nIndex = state.name.IndexOf("@"); //@后一个字符开始截取加"@"
                    string strActionNOTCode = state.name.Substring(nIndex + 1);//接口函数是不带Action的
                    if (CSActionState.f_DataActionState.ContainsKey(strActionNOTCode))
                    {
                        m_DataPrefabAniNum[(int)CSActionState.f_DataActionState[strActionNOTCode]] = index;
                    }
                    else
                    {
                        Debug.LogError("预设名" + sPrefabName + "上动画" + state.name + "不符合动画命名规则");
                    }
                }

                m_aniState[index] = state;
                m_aniName[index] = state.name;

                // Clip lengths come from fixed enumeration positions 28 and 7; if the model has
                // fewer clips, the 2 s defaults stay.
                if (28 == index)
                {
                    m_fCelebrateLenght = m_aniState[index].length;
                }
                if (7 == index)
                {
                    m_fStandLenght = m_aniState[index].length;
                }
                index++;
            }
            if (SCR_Character.m_DataAllPrefabAniNum.ContainsKey(sPrefabName))
            {
                m_DataPrefabAniNum = SCR_Character.m_DataAllPrefabAniNum[sPrefabName];
            }
            else
            {
                SCR_Character.m_DataAllPrefabAniNum[sPrefabName] = m_DataPrefabAniNum;
            }

            //保证时间整齐
            float fCelebrate = m_fShowTime / m_fCelebrateLenght;
            // Float division makes this the old time plus one clip length: 2 s with a 1.5 s clip
            // gives 1.5 × (1.33 + 1) = 3.5 s.
            m_fShowTime = m_fCelebrateLenght * (fCelebrate + 1);

            float fStand = m_fStandTime / m_fStandLenght;
            m_fStandTime = m_fStandLenght * (fStand + 1);



            PlayAni(EActionState.eAS_Stand01);
		}

        public Vector3 f_vec3Positon
        {
            get { return m_tr.position; }
            set { m_tr.position = value; }
        }

        public void PlayAni(EActionState eActionState, bool bClampForever = false)
        {
            if (m_aniState == null)
            {
                return;
            }
            // An action that is not in the map falls back to clip index 0.
            int nPrefabAniNum = 0;

            if (m_DataPrefabAniNum.ContainsKey((int)eActionState))
            {
                nPrefabAniNum = m_DataPrefabAniNum[(int)eActionState];
            }
            if (nPrefabAniNum < 0 || nPrefabAniNum >= m_animation.GetClipCount())
            {
                return;
            }
            AnimationState eAniState = m_aniState[nPrefabAniNum];
            string strAniName = m_aniName[nPrefabAniNum];
            // Returning while the clip already plays keeps repeated calls from restarting it.
            if (m_animation.IsPlaying(strAniName))
            {
                return;
            }
			
            if (EActionState.eAS_Run01 == eActionState)
            {
                m_animation.wrapMode = WrapMode.Loop;
                // Run playback speed is clip length × config move-animation percent × m_fSpeed;
                // length 1, percent 0.5 and speed 2.5 give 1.25.
                eAniState.speed = eAniState.length * m_soliderCfg.f_fMoveAniPercentInMainCity * m_fSpeed;
                m_animation.Play(strAniName);
            }
            else
            {
                m_animation.wrapMode = WrapMode.Loop;
                m_animation.Play(strAniName);
            }
        }

        /// <summary>
        /// Collects every hint that applies into m_lstBubbleDes, then stores one chosen at random
        /// in m_sBubbleDes, or an empty string when none apply.
        /// </summary>
        public void SetBubbleInfo()
        {
            m_sBubbleDes = "";
            // Without hero data, the star-1 soul-stone entry is checked.
            int star = 1;
            CSHeroData heroData = CSHeroData.GetHeroData(m_sSoliderName);
            if (heroData != null)
            {
                star = heroData.f_uStarLevel;
            }
            CSHeroSoulStoneCfg sConsume = CSHeroSoulStoneCfg.GetData(m_sSoliderName, star);
            int count = sConsume != null ? CSBagItemData.GetItemCount(sConsume.f_sRisingStarNeedStoneName) : 0;
            int needNum = sConsume != null ? sConsume.f_sRisingStarNeedStoneNum : 0;
            // A hero at the top star (5) has no star left to rise to and gets no star-rise hint.
            if (needNum <= count && star < 5)
            {
                m_lstBubbleDes.Add(CSMainLineStrValueCfg.GetData("升星气泡").SContent);
            }
            bool isEnoughEquip = true;
            // One equipment hint is added per slot whose state is 2, so four such slots give it
            // four entries and more weight in the draw; the quality hint needs all four.
            for (int i = 1; i <= 4; ++i)
            {
                int distance = CSInitEquipMsgGuide.RetEquipState(m_sSoliderName, i);
                if (distance == 2)
                {
                    m_lstBubbleDes.Add(CSMainLineStrValueCfg.GetData("装备气泡").SContent);
                }
                else
                {
                    isEnoughEquip = false;
                }
            }
            if (isEnoughEquip)
            {
                m_lstBubbleDes.Add(CSMainLineStrValueCfg.GetData("品质气泡").SContent);
            }
            bool Isexp = false;
            // At most one experience hint is added, because both loops stop at the first
            // consumable with an experience-type property.
            Dictionary<string, CSBagItemData> items = CSBagItemData.GetBagItem((int)EBagItemType.e_Consumables);
            if (items != null)
            {
                foreach (KeyValuePair<string, CSBagItemData> i in items)
                {
                    string name = i.Key;
                    List<CSItemPropertyCfg> itemProperty = CSItemPropertyCfg.GetData(name);
                    if (itemProperty != null)
                    {
                        for (int j = 0; j < itemProperty.Count; j++)
                        {
                            if (itemProperty[j].f_sItemType == "经验")
                            {
                                m_lstBubbleDes.Add(CSMainLineStrValueCfg.GetData("膏药气泡").SContent);
                                Isexp = true;
                                break;
                            }
                        }
                        if (Isexp)
                        {
                            break;
                        }
                    }
                }
            }
            

            // Uniform pick: star + 4 equipment + quality = 6 entries gives equipment a 4/6 chance.
            // The list is cleared for the next call.
            if (m_lstBubbleDes.Count > 0)
            {
                int i = UnityEngine.Random.Range(0, m_lstBubbleDes.Count);
                m_sBubbleDes = m_lstBubbleDes[i];
                m_lstBubbleDes.Clear();
            }
        }

        void Update()
        {
            // Hides the bubble once it has been shown longer than m_fShowBubbleTime (3 s).
            if (Time.time - m_fLastShowBubbleTime > m_fShowBubbleTime)
            {
                if (m_goBubble != null)
                {
                    m_goBubble.SetActive(false);
                }
            }

            // Every m_fPreShowBubbleTime (5 s) the hint is rebuilt; the timestamp is updated
            // whether or not anything is shown.
            if (Time.time - m_fLastSetBubbleTime > m_fPreShowBubbleTime)
            {
                SetBubbleInfo();
                if (m_sBubbleDes != null && m_sBubbleDes.Length > 0)
                {
                    m_fLastShowBubbleTime = Time.time;
                    m_goBubble.transform.localScale = Vector3.one * 15;
                    // The bubble sits above the head at twice the collider radius times the model
                    // scale, e.g. 1 × 2 × 1.5 = 3 units, and copies the camera rotation so it
                    // faces the camera.
                    m_goBubble.transform.position = m_tr.position + Vector3.up * m_scalCfg.f_fRvoRadius * 2 * m_scalCfg.f_fModelScaleInMainCity;
                    m_goBubble.transform.rotation = m_transCamera.rotation;
                    m_goBubble.SetActive(true);
                    m_labelBubble.text = m_sBubbleDes;
                }
                else if (m_goBubble != null)
                {
                    m_goBubble.SetActive(false);
                }
                m_fLastSetBubbleTime = Time.time;
            }
        }
        

        private void OnMouseDown()
        { if (!m_bClick)
            { return; }
        }
    }
}
