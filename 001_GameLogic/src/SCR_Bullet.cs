/*
 * Unity view of a bullet: the MonoBehaviour behind IBullet that CSBullet drives. It passes
 * position and rotation straight through to the GameObject's transform and attaches tail effects
 * from the bullet config to named child points. When destroyed, it returns itself and those
 * effects to CSPoolManager. InitBulletInfo links it to its CSBullet and binds it to the owner, and
 * UnLockBullet later frees it from that parent. Disabling the component destroys the CSBullet's
 * move track.
 */
using UnityEngine;

using GameLogic.AI.BulletAI;
using GameEngine.Pool;
using GameLogic.Common;
using GameLogic.ConcretEntity.Character;
using GameLogic.Config;
using GameLogic.Fight.Sufferer;
using System.Collections.Generic;
using GameLogic.ConcretEntity.Bullet;
using GameLogic.Fight.Attacker;

/// <summary>
/// 子弹的实际Unity脚本
/// </summary>
class SCR_Bullet : MonoBehaviour, IBullet
{
    /// <summary>
    /// 是否绘制与目标之间的连线
    /// </summary>
    public bool _bDrawTarget;

    /// <summary>
    /// 控制log输出
    /// </summary>
    public bool _bLog;

    #region 属性
    /// <summary>
    /// 子弹关联的CS部分属性
    /// </summary>
    private CSBullet m_bullet;

    /// <summary>
    /// Holds the tail effects spawned by AddTailEffect; DestroyBullet despawns and clears them.
    /// </summary>
    private List<GameObject> m_bulletEffect = new List<GameObject>();
    #endregion
    #region IBullet Interface
    public Vector3 f_position
    {
        get
        {
            return gameObject.transform.position;
        }
        set
        {
            gameObject.transform.position = value;
        }
    }

    public Quaternion dir
    {
        get
        {
            return gameObject.transform.rotation;
        }
        set
        {
            gameObject.transform.rotation = value;
        }
    }

    public Transform f_transform
    {
        get
        {
            return gameObject.transform;
        }
    }

    public Vector3 localEulerAngles
    {
        get
        {
            return gameObject.transform.localEulerAngles;
        }
        set
        {
            gameObject.transform.localEulerAngles = value;
        }
    }

    /// <summary>
    /// 改变子弹模型材质
    /// </summary>
    public void SetMaterial(bool bIsPlayer)
    {
        // Gives every skinned and plain mesh renderer under the bullet, itself included, the owner
        // side's material through SCR_Character.SetMaterial.
        if (gameObject.GetComponentsInChildren<SkinnedMeshRenderer>() != null)
        {
            SkinnedMeshRenderer[] skinnedMeshRenderer = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();

            foreach (SkinnedMeshRenderer go in skinnedMeshRenderer)
            {
                SCR_Character.SetMaterial(bIsPlayer, go, true);
            }
        }

        if (gameObject.GetComponentsInChildren<MeshRenderer>() != null)
        {
            MeshRenderer[] meshRenderer = gameObject.GetComponentsInChildren<MeshRenderer>();

            foreach (MeshRenderer go in meshRenderer)
            {
                SCR_Character.SetMaterial(bIsPlayer, go, true);
            }
        }
    }

    /// <summary>
    /// 销毁子弹
    /// </summary>
    public void DestroyBullet()
    {
        int i = 0;
        for (i = 0; i < m_bulletEffect.Count; i++)
        {
            // Unity's null check skips effects that are already destroyed. Particles are cleared
            // before despawning so that a reused effect starts empty.
            if (m_bulletEffect[i])
            {
                ParticleSystem child = m_bulletEffect[i].GetComponentInChildren<ParticleSystem>();
                if (child)
                {
                    child.Clear();
                }

                // DetachChildren empties the whole bind point, not just this effect, before the
                // effect goes back to the pool.
                if (m_bulletEffect[i].transform.parent)
                {
                    m_bulletEffect[i].transform.parent.DetachChildren();
                }

                CSPoolManager.Despawn(m_bulletEffect[i]);
            }
        }
        m_bulletEffect.Clear();

        // The smoke child is expected to carry its own ParticleSystem.
        GameObject smokeEffect = GetEffect("smoke");
        if (smokeEffect)
        {
            ParticleSystem child = smokeEffect.GetComponent<ParticleSystem>();
            child.Clear();
        }
        CSPoolManager.Despawn(gameObject);
    }

    /// <summary>
    /// Looks at the direct children of every transform in the hierarchy, itself included. The inner
    /// break only ends one parent's scan, so the last match in traversal order wins, and null comes
    /// back when no child has the name.
    /// </summary>
    private GameObject GetEffect(string sName)
    {
        GameObject gObj = null;
        foreach (Transform tran in gameObject.GetComponentsInChildren<Transform>())
        {
            int i = 0;
            for (i = 0; i < tran.childCount; i++)
            {
                if (tran.GetChild(i).gameObject.name == sName)
                {
                    gObj = tran.GetChild(i).gameObject;
                    break;
                }
            }
        }
        return gObj;
    }

    /// <summary>
    /// 初始化子弹脚本信息
    /// </summary>
    public void InitBulletInfo(CSBullet bullet,string tarBone,int uBulletNum = -1,CSBaseAttacker owner = null)
    {
        m_bullet = bullet;
        // The owner parents the bullet to tarBone. For a 抛物线子弹 with a bullet index, the local
        // position under that parent is then moved to the owner's attack position for that index.
        // This requires the owner to be a CSCharacter.
        bullet.owner.BindingBullet(gameObject, tarBone);
        if (bullet.f_sBulletName == "抛物线子弹" && uBulletNum > -1 && owner != null)
        {
            CSCharacter character = owner as CSCharacter;
            gameObject.transform.localPosition = character.GetAttackPos(uBulletNum);
        }
    }

    public void UnLockBullet()
    {
        // Clearing the parent keeps the world position but stops the bullet from following the
        // owner's bone.
        gameObject.transform.parent = null;
    }

    public void AddTailEffect(string sBulletName,string sModelName)
    {
        CSBulletCfg bulletCfg = CSBulletCfg.GetData(sBulletName);

        // Tail effects are only added when the model has a soldier config entry and the config
        // names a tail point other than blank or a single space.
        if (CSSoldierCfg.GetData(sModelName) != null)
        {
            float fModelScale = CSResSoldierScaleCfg.GetData(sModelName).modelScale;
            if (bulletCfg.f_sTailPoint != "" && bulletCfg.f_sTailPoint != " ")
            {
                string sTailEffect = bulletCfg.f_sTailEffect;
                string[] arrEffect;
                // Each list drops one enclosing character per side when it contains a comma, so
                // (e1,e2) gives e1 and e2. Effect i goes on bind point i, so the effect list must
                // be at least as long as the bind list.
                if (sTailEffect.Contains(","))
                {
                    sTailEffect = sTailEffect.Substring(1, sTailEffect.Length - 2);
                    arrEffect = sTailEffect.Split(',');
                }
                else
                {
                    arrEffect = new string[1];
                    arrEffect[0] = sTailEffect;
                }

                string sBind = bulletCfg.f_sTailPoint;
                string[] arrBind;
                if (sBind.Contains(","))
                {
                    sBind = sBind.Substring(1, sBind.Length - 2);
                    arrBind = sBind.Split(',');
                }
                else
                {
                    arrBind = new string[] { sBind };
                }

                for (int i = 0; i < arrBind.Length; ++i)
                {
                    GameObject goBind = GetEffect(arrBind[i]);
                    GameObject go = CSPrefabMgr.CreateBulletEffect(sModelName, arrEffect[i], new Vector3(0, 0, 0), -1, fModelScale, true, goBind);
                    m_bulletEffect.Add(go);
                }
            }
        }
    }

    public void SelfRotate()
    {
        // Spins the first child 10 degrees about Vector3.left on each call.
        transform.GetChild(0).Rotate(Vector3.left * 10f);
    }

    public void SetParticleRotation(Vector3 vecDir)
    {
        // Points the second child along vecDir, so the prefab needs at least two children.
        transform.GetChild(1).rotation = Quaternion.LookRotation(vecDir);
    }
    #endregion

    #region Mono Things
    void OnDisable()
    {
        // m_bullet is null until InitBulletInfo runs, so a view disabled before then has no track
        // to remove.
        if(m_bullet != null)
        {
            m_bullet.DestroyMoveTrack();
        }
    }
    #endregion
    #region interface implament

    public float f_fRadius
    {
        get { return 0f; }
    }

    /// <summary>
    /// 子弹完成绘制
    /// 如果_bDrawTarget 显示则在自己与目标之间绘制线
    /// </summary>
    public void OnDrawGizmos()
    {
        // Needs InitBulletInfo to have run when _bDrawTarget is on, since it reads m_bullet. The
        // line is red for player bullets and blue otherwise, and is drawn two units above both
        // ends.
        if (_bDrawTarget)
        {
            if (m_bullet.f_bIsPlayer)
                Gizmos.color = new Color(1f, 0f, 0f, 1f);
            else
                Gizmos.color = new Color(0f, 0f, 1f, 1f);

            if (gameObject != null)
            {
                Gizmos.DrawLine(m_bullet.f_position + Vector3.up * 2, m_bullet.f_targetPosition + Vector3.up * 2);
            }
        }
    }

    public bool f_bLog
    {
        get { return _bLog; }
    }
    #endregion
}
