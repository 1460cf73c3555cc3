/*
 * Registers prefabs by name and builds game objects from them. Each Add method either gives the
 * prefab to CSPoolManager as a pool, noting positive preallocation counts, or keeps it in a plain
 * dictionary so it is instantiated fresh on each request. CreateObject resolves a name from that
 * dictionary first, then from the pool, and finally, for configs marked -2, by loading it from
 * Resources. The static Create helpers go through the lazily built singleton, then position,
 * orient, scale or attach a script component to the result.
 */
using System.Collections.Generic;

using UnityEngine;

using GameEngine.Pool;

using GameLogic.Scene.BattleScene;
using GameLogic.ConcretEntity.Character;
using GameLogic.ConcretEntity.Monster;
using GameLogic.ConcretEntity.Bullet;
using GameLogic.ConcretEntity.Building.Fort;
using GameLogic.ConcretEntity.Building.Building;
using GameLogic.ConcretEntity.Building.Mine;
using GameLogic.ConcretEntity.Building.Wall;
using GameLogic.ConcretEntity.Effect;
using GameLogic.Config;
using GameLogic.Fight.MagicEffect;
using GameLogic.InitData;

namespace GameLogic.Common
{
    class CSPrefabMgr
    {
        /// <summary>
        /// Built on first read of f_instance, the only place this class is constructed.
        /// </summary>
        private static CSPrefabMgr ms_instance;

        private CSPrefabMgr()
        {
            m_dictPrefabs = new Dictionary<string, GameObject>();
            m_dicInitPrefabsCount = new Dictionary<string, int>();
            m_dictCharacterModelobjPrefabs = new Dictionary<string, GameObject>();
        }

        /// <summary>
        /// Static, so SceneInit runs at most once per process; ClearDicPrefabs does not reset it.
        /// </summary>
        static private bool ms_bInitialized = false;
        public void Init()
        {
            if (ms_bInitialized)
            {
                return;
            }

            SCR_GameMain.f_instance.SceneInit();

            ms_bInitialized = true;
        }

        /// <summary>
        /// SCR_MagicEffect is added only when it is missing, so a repeated call does not add a
        /// second component before the static AddMagicEffect runs.
        /// </summary>
        public void AddEffect(GameObject obj,string sPrefabName,SCR_MagicEffect.AddEffectCallBackDelegate calBack)
        {
            if (obj.GetComponent<SCR_MagicEffect>() == null)
            {
                obj.AddComponent<SCR_MagicEffect>();
            }
            SCR_MagicEffect.AddMagicEffect(obj, sPrefabName, calBack);
        } 

        /// <summary>
        /// uPreAlloc picks the storage. -1 or below keeps the raw prefab in m_dictPrefabs. 0 pools
        /// it without recording a count. A positive value, say 3, pools it and records 3.
        /// Dictionary.Add throws if a name is registered twice.
        /// </summary>
        public void AddAudioPrefab(GameObject obj, string sPrefabName, int iLimit, int uPreAlloc)
        {
            if (uPreAlloc > -1)
            {
                if (uPreAlloc > 0)
                {
                    m_dicInitPrefabsCount.Add(sPrefabName, uPreAlloc);
                }
                CSPoolManager.f_instance.AddPrefabPool(new CSAudioPool(obj, sPrefabName, iLimit, uPreAlloc));
            }
            else
            {
                m_dictPrefabs.Add(sPrefabName, obj);
            }
        }

        /// <summary>
        /// Follows the AddAudioPrefab storage rule, but uses a particle effect pool that also
        /// receives sChangeLimit; raw entries are later wrapped by CreateEffectObject.
        /// </summary>
        public void AddEffectPrefab(GameObject obj, string sPrefabName, int iLimit, int uPreAlloc, string sChangeLimit)
        {
            if (uPreAlloc > -1)
            {
                if (uPreAlloc > 0)
                {
                    m_dicInitPrefabsCount.Add(sPrefabName, uPreAlloc);
                }
                CSPoolManager.f_instance.AddPrefabPool(
                    new CSParticleEffectPrefabPool(obj, sPrefabName, iLimit, uPreAlloc, sChangeLimit));
            }
            else
            {
                m_dictPrefabs.Add(sPrefabName, obj);
            }
        }

        /// <summary>
        /// Character prefabs go both to a pool and to the raw dictionary that
        /// CreateCharacterModelGameObject instantiates from.
        /// </summary>
        public void AddCharacterPrefab(GameObject obj, string sPrefabName, int uPreAlloc)
        {
            CSPoolManager.f_instance.AddPrefabPool(new CSCharacterPrefabPool(obj, sPrefabName, uPreAlloc));
            m_dictCharacterModelobjPrefabs.Add(sPrefabName, obj);
        }

        /// <summary>
        /// Follows the same -1/0/positive rule; pooled entries pass an empty string as the last
        /// pool argument.
        /// </summary>
        public void AddPrefab(GameObject obj, string sPrefabName, int iLimit, int uPreAlloc)
        {
            if (uPreAlloc > -1)
            {
                if (uPreAlloc > 0)
                {
                    m_dicInitPrefabsCount.Add(sPrefabName, uPreAlloc);
                }
                CSPoolManager.f_instance.AddPrefabPool(
                    new CSPrefabPool(obj, sPrefabName, iLimit, uPreAlloc, ""));
            }
            else
            {
                m_dictPrefabs.Add(sPrefabName, obj);
            } 
        }

        /// <summary>
        /// Empties only the three local dictionaries; pools already given to CSPoolManager are not
        /// touched here.
        /// </summary>
        public void ClearDicPrefabs()
        {
            m_dictCharacterModelobjPrefabs.Clear();
            m_dictPrefabs.Clear();
            m_dicInitPrefabsCount.Clear();
        }

        /// <summary>
        /// Raw prefabs are checked before the pool. The asset is loaded from its resource path only
        /// when the pool yields null and the config's f_uPreAlloc is -2; otherwise a null from the
        /// pool reaches the caller.
        /// </summary>
        GameObject CreateObject(string sPrefabName)
        {
            if (m_dictPrefabs.ContainsKey(sPrefabName))
            {
                return Object.Instantiate(m_dictPrefabs[sPrefabName]) as GameObject;
            }

            GameObject obj = CSPoolManager.Spawn(sPrefabName);
            if (obj == null &&
                CSPrefabCfg.GetData(sPrefabName).f_uPreAlloc == -2)
            {
                Object rObj = Resources.Load(CSPrefabCfg.GetData(sPrefabName).f_sResPath, typeof(GameObject));
                obj = Object.Instantiate(rObj) as GameObject;
            }
            return obj;
        }

        /// <summary>
        /// A raw effect is wrapped: an empty root named after the prefab gets the instance as child
        /// "Effect", placed at local origin with an SCR_Effect whose Init receives the root.
        /// CreateParticleEffectPrefab reads child 0 on pooled results too, so pooled effects need
        /// the same layout.
        /// </summary>
        GameObject CreateEffectObject(string sPrefabName)
        {
            if (m_dictPrefabs.ContainsKey(sPrefabName))
            {
                string sName = m_dictPrefabs[sPrefabName].name;
                GameObject root = new GameObject(sName);
                // With ms_bShowEffectName on, each distinct effect name is logged once, tracked in
                // the shared ms_lstEffect list.
                if (CSEffectControler.ms_bShowEffectName &&
                    !CSEffectControler.ms_lstEffect.Contains(sName))
                {
                    CSEffectControler.ms_lstEffect.Add(sName);
                    Debug.Log(sName);
                }
                GameObject go = Object.Instantiate(m_dictPrefabs[sPrefabName]) as GameObject;
                SCR_Effect scrEffect = go.AddComponent<SCR_Effect>();

                go.name = "Effect";
                go.transform.parent = root.transform;
                go.transform.localPosition = Vector3.zero;
                scrEffect.Init(root);
                return root;
            }
            return CSPoolManager.Spawn(sPrefabName);
        }

        /// <summary>
        /// Indexes the character dictionary directly, so a name not registered through
        /// AddCharacterPrefab throws KeyNotFoundException.
        /// </summary>
        GameObject CreateCharacterModelGameObject(string sPrefabName, bool bIsPlayer)
        {
            GameObject gameObject = Object.Instantiate(m_dictCharacterModelobjPrefabs[sPrefabName]) as GameObject;
            SetTextureOnRenderer(gameObject, bIsPlayer);
            return gameObject;
        }

        /// <summary>
        /// Passes each SkinnedMeshRenderer and MeshRenderer on the object and its active children
        /// to SCR_Character.SetMaterial with the side flag.
        /// </summary>
        void SetTextureOnRenderer(GameObject gobj, bool bIsPlayer)
        {
            if (gobj.GetComponentsInChildren <SkinnedMeshRenderer>() != null)
            {
                foreach (SkinnedMeshRenderer smr in gobj.GetComponentsInChildren<SkinnedMeshRenderer>())
                {
                    SCR_Character.SetMaterial(bIsPlayer, smr,true);

                }
            }

            if (gobj.GetComponentsInChildren<MeshRenderer>() != null)
            {
                foreach (MeshRenderer smr in gobj.GetComponentsInChildren<MeshRenderer>())
                {
                    SCR_Character.SetMaterial(bIsPlayer, smr, true);

                }
            }

        }

        public static GameObject CreateGameObject(string sPrefabName)
        {
            GameObject gameObject = f_instance.CreateObject(sPrefabName);
            return gameObject;
        }

        /// <summary>
        /// LookAt aims at the world point Vector3.right for the player side and Vector3.left
        /// otherwise. The object must carry SCR_Character, whose f_character is returned.
        /// </summary>
        public static CSCharacter CreateCharacter(string sPrefabName, bool isPlayer, bool bShowSoldierName = false, string sSoldierName = null)
        {
            GameObject gameObject = f_instance.CreateObject(sPrefabName);
            if (bShowSoldierName)
            {
                gameObject.name = sSoldierName;
            }

            if (isPlayer)
            {
                gameObject.transform.LookAt(Vector3.right);
            }
            else
            {
                gameObject.transform.LookAt(Vector3.left);
            }

            SCR_Character scrCharacter = gameObject.GetComponent<SCR_Character>();
            return (scrCharacter.f_character);
        }

        /// <summary>
        /// SCR_Monster is added and given fAngle only when missing; if the object already has one,
        /// fAngle is ignored.
        /// </summary>
        public static CSMonster CreateMonster(string sPrefabName, float fAngle)
        {
            GameObject gameObject = f_instance.CreateObject(sPrefabName);
            SCR_Monster scrMonster = gameObject.GetComponent<SCR_Monster>();
            if (scrMonster == null)
            {
                scrMonster = gameObject.AddComponent<SCR_Monster>();
                scrMonster.Init(fAngle, sPrefabName);
            }

            return (scrMonster.f_Monster);
        }

        public static GameObject CreateCharacterModelObj(string sPrefabName, bool bIsPlayer)
        {
            GameObject gameObject = f_instance.CreateCharacterModelGameObject(sPrefabName,bIsPlayer);
            return gameObject;
        }

        public static GameObject CreateCharacterCardObj(string sPrefabName)
        {
            GameObject gameObject = f_instance.CreateObject(sPrefabName);
            return gameObject;
        }

        /// <summary>
        /// Returns null, with createObj null, when nothing was created. fScale multiplies the scale
        /// only when SCR_Bullet is added here, so fScale 2 turns scale 1 into 2 on that first call;
        /// objects that already carry the component keep their scale.
        /// </summary>
        public static IBullet CreateBullet(string sPrefabName, out GameObject createObj, float fScale = 1.0f)
        {
            createObj = f_instance.CreateObject(sPrefabName);
            if (createObj == null)
            {
                return null;
            }

            if (createObj.GetComponent<SCR_Bullet>() == null)
            {
                SCR_Bullet bullet = createObj.AddComponent<SCR_Bullet>();
                createObj.transform.localScale *= fScale;
                return (bullet);
            }
            else
            {
                return (createObj.GetComponent<SCR_Bullet>());
            }
        }

        /// <summary>
        /// Returns null when no object was created, otherwise the SCR_Effect on the root's first
        /// child.
        /// </summary>
        public static SCR_Effect CreateParticleEffectPrefab(string sPrefabName)
        {
            GameObject gameObject = f_instance.CreateEffectObject(sPrefabName);
            if (gameObject == null)
            {
                return null;
            }

            SCR_Effect scrEffect = gameObject.transform.GetChild(0).GetComponent<SCR_Effect>();
            return (scrEffect);
        }

        /// <summary>
        /// Returns null when nothing was spawned. When bound, the effect is parented to goBone,
        /// copies its rotation and moves to the bone origin, overriding pos. The first
        /// ParticleSystem gets its start size from CSSqlEffectInitData times fScale, so an init
        /// size of 0.5 with fScale 2 gives 1.
        /// </summary>
        public static GameObject CreateBulletEffect(string sModelName, string sPrefabName, Vector3 pos, float fDestoryTime, float fScale = 1.0f, bool bIsBind = false, GameObject goBone = null)
        {
            GameObject gameObject = f_instance.CreateObject(sPrefabName);
            if (gameObject == null)
            {
                return (gameObject);
            }

            gameObject.transform.position = pos;
            if (bIsBind)
            {
                gameObject.transform.parent = goBone.transform;
                gameObject.transform.rotation = goBone.transform.rotation;
                gameObject.transform.localPosition = new Vector3(0,0,0);
            }

            ParticleSystem ps = gameObject.GetComponentInChildren<ParticleSystem>();
            if (ps)
            {
                float fInitSize = CSSqlEffectInitData.GetInitSize(sModelName, sPrefabName, ps.startSize);
                ps.startSize = fInitSize * fScale;
            }
            gameObject.SetActive(true);
            return (gameObject);
        }

        /// <summary>
        /// Local position is zeroed after the optional binding, so a bound tail sits at the bone
        /// origin; scale is set outright, not multiplied.
        /// </summary>
        public static void CreateTailEffect(string sPrefabName, Vector3 pos, float fDestoryTime, float fScale = 1.0f, bool bIsBind = false, GameObject goBone = null)
        {
            GameObject gameObject = f_instance.CreateObject(sPrefabName);
            if (gameObject == null)
            {
                return;
            }

            if (bIsBind)
            {
                gameObject.transform.parent = goBone.transform;
            }
            gameObject.transform.localPosition = new Vector3(0, 0, 0);
            gameObject.transform.localScale = Vector3.one * fScale;
        }

        /// <summary>
        /// Resolves the building name to its prefab through CSBuildingCfg, then adds a new SCR_Fort
        /// on every call before Init.
        /// </summary>
        public static CSFort CreateFort(CSTeam team, string sBuildingName, Vector3 pos,float fAngle,int iDir,bool bIsBattleShow = false)
        { 
            CSBuildingCfg cfg = CSBuildingCfg.GetData(sBuildingName);
            string sPrefabName = cfg.f_sPrefabName;
            GameObject gameObject = f_instance.CreateObject(sPrefabName);
            gameObject.transform.position = pos;

            gameObject.transform.localScale = new Vector3(
                gameObject.transform.localScale.x,
                gameObject.transform.localScale.y,
                gameObject.transform.localScale.z);

            SCR_Fort scrFort = gameObject.AddComponent<SCR_Fort>();
            
            scrFort.Init(team,fAngle, sBuildingName,bIsBattleShow);
            return (scrFort.fort);
        }

        /// <summary>
        /// Scale comes from the config, so f_fModelScale 1.5 yields (1.5, 1.5, 1.5).
        /// </summary>
        public static CSBuilding CreateBuilding(string sBuildingName, Vector3 pos)
        {
            CSBuildingCfg cfg = CSBuildingCfg.GetData(sBuildingName);
            string sPrefabName = cfg.f_sPrefabName;
            GameObject gameObject = f_instance.CreateObject(sPrefabName);
            gameObject.transform.position = pos;
            gameObject.transform.localScale = Vector3.one * cfg.f_fModelScale;
            SCR_Building scrBuilding = gameObject.AddComponent<SCR_Building>();

            return (scrBuilding.f_building);
        }

        /// <summary>
        /// Matches CreateBuilding, but attaches SCR_Mine.
        /// </summary>
        public static CSMine CreateMine(string sMineName, Vector3 pos)
        {
            CSBuildingCfg cfg = CSBuildingCfg.GetData(sMineName);
            string sPrefabName = cfg.f_sPrefabName;
            GameObject gameObject = f_instance.CreateObject(sPrefabName);
            gameObject.transform.position = pos; 
            gameObject.transform.localScale = Vector3.one * cfg.f_fModelScale;
            SCR_Mine scrMine = gameObject.AddComponent<SCR_Mine>();

            return (scrMine.f_mine);
        }

        /// <summary>
        /// Builds a hierarchy with root "Wall" under parent, a "WallModel" child offset -1.77 on
        /// local z, and the team's wall prefab under it. A "Title" child is lifted onto the root so
        /// it skips that offset. The collide object stays inactive during setup.
        /// </summary>
        public static CSWall CreateWall(out GameObject goWall, Vector3 pos, Transform parent, CSTeam team, float fAngle = -1, float fAngleChange = 30, int uState = 0)
        {
            goWall = new GameObject("Wall");
            goWall.transform.parent = parent;
            goWall.transform.position = pos;
            GameObject goWallModel = new GameObject("WallModel");
            SCR_Wall scrWall = goWall.AddComponent<SCR_Wall>();
            
            goWallModel.transform.parent = goWall.transform;
            goWallModel.transform.localPosition = new Vector3(0, 0, -1.77f);
            string prefabName = team.f_bIsPlayer == true ? "Wall" : "EnemyWall";
            GameObject gameObject = CreateGameObject(prefabName);
            gameObject.transform.parent = goWallModel.transform;
            gameObject.transform.localPosition = Vector3.zero;
            Transform _goTittle = gameObject.transform.FindChild("Title");
            if (_goTittle != null)
                _goTittle.transform.parent = goWall.transform;
            string sCollideName = team.f_bIsPlayer == true ? "PlayerWallCollide" : "EnemyWallCollide";
            GameObject goCollide = CreateGameObject(sCollideName);
            
            goCollide.SetActive(false);
            goCollide.transform.parent = goWall.transform;
            goCollide.transform.localPosition = Vector3.zero;
            goWall.transform.forward = team.f_bIsPlayer == true ? Vector3.right : Vector3.left;
            CSWall wall;
            // fAngle -1 means no custom angle. Otherwise the wall's world yaw is set to
            // fAngleChange, replacing the forward set above. The caller's parent is then rotated
            // to fAngle and keeps that rotation; from parent yaw 0, fAngle 90 and fAngleChange 30
            // leave the wall at yaw 120.
            if (fAngle != -1)
            {
                goWall.transform.eulerAngles = new Vector3(0, fAngleChange, 0);
                parent.eulerAngles = new Vector3(0, fAngle, 0); 
                wall = scrWall.InitWall(team,false);
            }
            else
            {
                wall = scrWall.InitWall(team, true, uState);
            }
            // Detaching keeps the world pose set above. The root is returned inactive, and the
            // collide object, already switched on, becomes live once the caller activates it.
            goWall.transform.parent = null;
            goWall.transform.localScale = Vector3.one;
            goCollide.SetActive(true);
            goWall.SetActive(false);
            return (wall);
        }

        /// <summary>
        /// Created on first access; all the static Create helpers reach the instance through this
        /// property.
        /// </summary>
        public static CSPrefabMgr f_instance
        {
            get
            {
                if (ms_instance == null)
                {
                    ms_instance = new CSPrefabMgr();
                }
                return (ms_instance);
            }
        }

        /// <summary>
        /// Returns the dictionary itself, which holds only names registered with a positive
        /// preallocation count.
        /// </summary>
        public Dictionary<string, int> f_dicInitPrefabsCount
        {
            get { return m_dicInitPrefabsCount; }
        }
        /// <summary>
        /// Raw prefabs that are instantiated on each request instead of pooled.
        /// </summary>
        Dictionary<string, GameObject> m_dictPrefabs;
        Dictionary<string, GameObject> m_dictCharacterModelobjPrefabs;
        Dictionary <string,int> m_dicInitPrefabsCount; 
    }
}
