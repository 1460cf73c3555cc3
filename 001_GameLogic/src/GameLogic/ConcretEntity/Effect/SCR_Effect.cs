/*
 * Tracks one particle effect built from a main GameObject and its child effects. Init binds the
 * main object, caches its particle systems and seeds the counters and destroy time.
 * AddChildEffectObj folds each child into the effect count, the particle total and the longest
 * destroy time. ReSetEffect places, scales and optionally hides the effect for a new use.
 * RemoveChildH and RemoveChildM shed particles by deactivating children of one level. On disable
 * or destroy, a controller-managed effect reports itself to CSEffectControler.OnEffectDisable, and
 * m_bRemove keeps that to a single report.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Fight.MagicEffect;
using GameLogic.InitData;
using GameLogic.Config;
namespace GameLogic.ConcretEntity.Effect
{
    class SCR_Effect : MonoBehaviour
    {
        /// <summary>
        /// Holds the children added through AddChildEffectObj; ClearEffectCount resets the counters
        /// but does not empty this list.
        /// </summary>
        private List<CSChildEffect> m_lstChildObj = new List<CSChildEffect>();
        private GameObject m_goMainObj;
        /// <summary>
        /// -1 means no duration is known yet; Init sets it from this GameObject's particle system
        /// if it has one, and AddChildEffectObj only ever raises it.
        /// </summary>
        private float m_fDestoryTime = -1f;
        private Transform m_transMain;
        /// <summary>
        /// Counts the main effect plus each added child; Init starts it at 1.
        /// </summary>
        private int m_uEffectCount = 1;
        /// <summary>
        /// Running particle total: Init sets 20 for the main effect, each added child adds its
        /// particle number, and RemoveChildH/RemoveChildM subtract what they deactivate.
        /// </summary>
        private int m_uParticleNum = 20;
        private Transform m_transform;
        private ParticleSystem[] m_particles;
		/// <summary>
		/// Set from outside through f_bEffectControler; OnDisable and OnDestroy report only when it
		/// is true.
		/// </summary>
		private bool m_bEffectControler = false;
		/// <summary>
		/// Once set, further OnDisable/OnDestroy calls do not report again; f_bRemove can clear it
		/// so the instance can report on a later use.
		/// </summary>
		private bool m_bRemove = false;

        //加入特效时初始化
        public void Init(GameObject goMain)
        {
            // The counters are re-seeded because an instance can be initialised again; a previous
            // use with 3 children still returns to a count of 1.
            m_uEffectCount = 1;
            m_uParticleNum = 20;
            m_transform = transform;
            m_transMain = goMain.transform;
            m_goMainObj = goMain;
            // Cached so that ReSetEffect can rescale every particle system without searching
            // again.
            m_particles = m_goMainObj.GetComponentsInChildren<ParticleSystem>();

            // Reads the particle system on this component's own GameObject, not on goMain. With
            // duration 2 and startLifetime 1.5 the destroy time becomes 3.5; without a particle
            // system the previous value stays.
            if (gameObject.particleSystem != null)
            {
                m_fDestoryTime = gameObject.particleSystem.duration + gameObject.particleSystem.startLifetime;
            }
        }

        public void AddChildEffectObj(CSChildEffect childEffect)
        {
            GameObject goChild = childEffect.f_childObj;
            float fTime = 0f;
            m_lstChildObj.Add(childEffect);
            m_uEffectCount++;
            m_uParticleNum += childEffect.f_childEffectParticleNum;
            // Re-scans so that ReSetEffect's scaling and hiding also reach particle systems now
            // under the main object.
            m_particles = m_goMainObj.GetComponentsInChildren<ParticleSystem>();
            // The child object must carry a particle system. With a current time of 3.5, a child
            // of 2 + 2 raises it to 4, while a child of 1 + 1 leaves it at 3.5.
            fTime = goChild.particleSystem.duration + goChild.particleSystem.startLifetime;
            if (fTime > m_fDestoryTime)
            {
                m_fDestoryTime = fTime;
            }
        }

        public void ReSetEffect(string sMainName, Vector3 pos, float fScale, Quaternion rotation, bool bIsBind = false, GameObject goBone = null, bool bIsFollow = false, bool bFromCfg=true, bool bShowEffect=true)
        {
            // When the values are not from config, the position is taken from goBone and pos is
            // ignored, so goBone must be non-null. bIsBind also parents the effect to the bone.
            if (!bFromCfg)
            {
                if (bIsBind) m_transMain.parent = goBone.transform;
                m_transMain.position = goBone.transform.position;
                
            }
            else
            {
                m_transMain.position = pos;
            }
            // The rotation is applied only with bIsFollow; otherwise the previous rotation stays.
            if (bIsFollow) m_transMain.rotation = rotation;
            if (m_particles != null)
            {
                float fInitScale = 0f;
                foreach (ParticleSystem p in m_particles)
                {
                    // Each size comes from CSSqlEffectInitData.GetInitSize for this main name and
                    // particle object name, with the current size passed in. An init size of 0.5
                    // with fScale 2 sets startSize to 1.
                    fInitScale = CSSqlEffectInitData.GetInitSize(sMainName, p.gameObject.name, p.startSize);
                    p.startSize = fInitScale * fScale;
                }
            }
            // Hiding only disables renderers on particle systems, line renderers and sprite
            // renderers; their GameObjects stay active.
            if (!bShowEffect)
            {
                foreach (ParticleSystem p in m_particles)
                {
                    p.renderer.enabled = false;
                }

                LineRenderer[] arrLineRenderer = m_goMainObj.GetComponentsInChildren<LineRenderer>();
                foreach (LineRenderer l in arrLineRenderer)
                {
                    l.enabled = false;
                }
                SpriteRenderer[] arrSpriteRenderer = m_goMainObj.GetComponentsInChildren<SpriteRenderer>();
                foreach (SpriteRenderer sprite in arrSpriteRenderer)
                {
                    sprite.enabled = false;
                }
            }
            // Zeroes this component's local position under its parent and scales the whole main
            // object, on top of the per-particle startSize scaling above.
            m_transform.localPosition = Vector3.zero;
            m_goMainObj.transform.localScale = Vector3.one * fScale;
        }

        public GameObject f_MainObj
        {
            get
            {
                return m_goMainObj;
            }
        }

		public List<CSChildEffect> f_childEffect
		{
			get
			{
				return m_lstChildObj;
			}
		}

        //清理特效时重置数量
        public void ClearEffectCount()
        {
            // Both counters drop to 0, not to the 1 and 20 that Init uses.
            m_uEffectCount = 0;
            m_uParticleNum = 0;
        }

        public int f_uEffectCount
        {
            get
            {
                return m_uEffectCount;
            }
        }

        public int f_uParticleNum
        {
            get
            {
                return m_uParticleNum;
            }
        }

        /// <summary>
        /// Walks the children in list order, deactivating active level-H ones and summing their
        /// particle numbers, and stops once the sum exceeds uRemoveCount. With children of 8, 8, 8
        /// and uRemoveCount 10, the sums are 8 and then 16, so it stops there and returns 16. If
        /// fewer particles exist than requested, it returns less; m_uEffectCount is left unchanged.
        /// </summary>
        public int RemoveChildH(int uRemoveCount)
        {
            int uRemoveCountTmp = 0;
            for (int i = 0; i < m_lstChildObj.Count; i++)
            {
                CSChildEffect child = m_lstChildObj[i];
                if (child.isActive && child.f_eLv == EEffectLevel.eEL_LevelH)
                {
                    uRemoveCountTmp += child.f_childEffectParticleNum;
                    child.SetActiveFalse();
                    if (uRemoveCount < uRemoveCountTmp)
                    {
                        break;
                    }
                }
            }
            m_uParticleNum -= uRemoveCountTmp;

            return uRemoveCountTmp;
        }

        /// <summary>
        /// Same walk and stopping rule as RemoveChildH, but for active level-M children.
        /// </summary>
        public int RemoveChildM(int uRemoveCount)
        {
            int uRemoveCountTmp = 0;
            for (int i = 0; i < m_lstChildObj.Count; i++)
            {
                CSChildEffect child = m_lstChildObj[i];
                if (child.isActive && child.f_eLv == EEffectLevel.eEL_LevelM)
                {
                    uRemoveCountTmp += child.f_childEffectParticleNum;
                    child.SetActiveFalse();
                    if (uRemoveCount < uRemoveCountTmp)
                    {
                        break;
                    }
                }
            }
            m_uParticleNum -= uRemoveCountTmp;

            return uRemoveCountTmp;
        }

		void OnDisable()
		{
			// Reports only when controller-managed and not yet reported, and sets the flag first
			// so the notification happens once.
			if(!m_bRemove && m_bEffectControler)
			{
				m_bRemove = true;
				GameLogic.Fight.MagicEffect.CSEffectControler.OnEffectDisable(this);
			}
		}

		public bool f_bRemove
		{
			set
			{
				m_bRemove = value;
			}
		}

		public bool f_bEffectControler
		{
			set
			{
				m_bEffectControler = value;
			}
		}

        public float f_fDestoryTime
        {
            get
            {
                return m_fDestoryTime;
            }
        }

		/// <summary>
		/// Destroying an enabled object runs OnDisable first, so this reports only if OnDisable has
		/// not already done so.
		/// </summary>
		void OnDestroy()
		{
			if(!m_bRemove && m_bEffectControler)
			{
				m_bRemove = true;
				GameLogic.Fight.MagicEffect.CSEffectControler.OnEffectDisable(this);
			}
		}
    }

    /// <summary>
    /// A child effect's object, particle count and level. It starts active, and SetActiveFalse
    /// deactivates the object and clears the flag; nothing here sets the flag back to true.
    /// </summary>
    class CSChildEffect
    {
        private GameObject m_goChildObj;
        private int m_nParticleNum;
        private EEffectLevel m_eLevel;
        private bool m_bActive;

        public CSChildEffect(GameObject obj, int nNum, EEffectLevel eLv)
        {
            m_goChildObj = obj;
            m_nParticleNum = nNum;
            m_eLevel = eLv;
            m_bActive = true;
        }

        public int f_childEffectParticleNum
        {
            get
            {
                return m_nParticleNum;
            }
        }

        public void SetActiveFalse()
        {
            m_goChildObj.SetActive(false);
            m_bActive = false;
        }
        
        public GameObject f_childObj
        {
            get
            {
                return m_goChildObj;
            }
        }

        public bool isActive
        {
            get
            {
                return m_bActive;
            }
        }

        public EEffectLevel f_eLv
        {
            get
            {
                return m_eLevel;
            }
        }

    }
}
