/*
 * Scene component for a building. On Awake it snaps itself onto the nearest suitable point of the
 * A* graph named FloorGraph, caches that position, creates the logic-side CSBuilding and picks the
 * Player or Enemy layer from the building's side. Position, radius and height queries are answered
 * from the cached position and the logic building. AddWall spawns walls around the building
 * according to its stage and appends all four wall slots to the battle manager's neutral list.
 * Hit-effect points are found by scanning child names.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameEngine.Pool;
using GameEngine.Tick;
using GameEngine;
using GameLogic.Scene;
using GameLogic.Common;
using GameLogic.UI;
using GameLogic.Config;
using GameLogic.Entity;
using GameLogic.Fight.Sufferer;
using GameLogic.ConcretEntity.Building.Building;
using GameLogic.ConcretEntity.Building.Mine;
using GameLogic.Scene.BattleScene;
using GameLogic.ConcretEntity.Building.Wall;
using GameLogic.ConcretEntity.Character;
using Pathfinding;

//建筑
class SCR_Building : MonoBehaviour, IBuilding
{
    /// <summary>
    /// Parallel arrays: slot i holds the wall's GameObject here and its logic object in m_wall.
    /// </summary>
    GameObject[] m_arrWall = new GameObject[4];
    CSWall[] m_wall = new CSWall[4];

    GameLogic.ConcretEntity.Building.Building.CSBuilding m_building;
    GameObject m_goTitle;

    Vector3 m_position;

	void Awake()
	{
        NNConstraint nnc = NNConstraint.Default;
        // Restricts the nearest-node query to that one graph, so the building snaps to the floor
        // graph even when other graphs are loaded.
        nnc.graphMask = 1 << (int)AstarPath.active.GetGraphIndexByName("FloorGraph");
        this.transform.position = AstarPath.active.GetSuitGraphPostion(this.transform.position, nnc);
        m_position = this.transform.position;
        
        m_building = new CSBuilding(this);
        // CSBuilding must exist before the layer is chosen, because the side flag is read from it.
        string strLayerName = m_building.f_bIsPlayer ? "Player" : "Enemy";
        gameObject.layer = LayerMask.NameToLayer(strLayerName);
        
        // The prefab must have a direct child named Title.
        m_goTitle = gameObject.transform.FindChild("Title").gameObject;
	}

    public void Reset(string sBuildingName, int uState)
    {
    }

    public void DestroyHouseBtn()
    {
    }


    //添加建筑周围的墙
    void AddWall()
    {
        //前2个参数根据不同的状态设置
        switch (m_building.f_uState)
        {
            case 0://第一阶段
                // Stage 0 places walls 0 and 2 six radii to the left for the enemy team and walls
                // 1 and 3 six radii to the right for the player team; with a radius of 2, that is
                // 12 units from the centre.
                m_wall[0] = CSPrefabMgr.CreateWall(out m_arrWall[0], f_position + Vector3.left * f_fRadius *6, transform,
                        CSBattleMgr.f_instance.f_enemyTeam, -1, 30, 0);
                m_wall[1] = CSPrefabMgr.CreateWall(out m_arrWall[1], f_position + Vector3.right * f_fRadius *6, transform,
                        CSBattleMgr.f_instance.f_playerTeam, -1, 30, 0);
                m_wall[2] = CSPrefabMgr.CreateWall(out m_arrWall[2], f_position + Vector3.left * f_fRadius *6, transform,
                        CSBattleMgr.f_instance.f_enemyTeam, -1, 30, 0);
                m_wall[3] = CSPrefabMgr.CreateWall(out m_arrWall[3], f_position + Vector3.right * f_fRadius *6, transform,
                        CSBattleMgr.f_instance.f_playerTeam, -1, 30, 0);
                break;
            case 1://第二阶段
                m_wall[0] = null;
                // Stages 1 and 2 place one wall three radii out, and only when the first entry of
                // the neutral list is a building with f_bCreateWall set; slots 2 and 3 are not
                // touched.
                m_wall[1] = (CSBattleMgr.f_instance.f_lstNeutrality[0] as CSBuilding).f_bCreateWall ? CSPrefabMgr.CreateWall(out m_arrWall[1], f_position + Vector3.right * f_fRadius *3, transform, 
                        CSBattleMgr.f_instance.f_playerTeam, -1, 30, 1) : null;
                break;
            case 2://第三阶段
                m_wall[0] = (CSBattleMgr.f_instance.f_lstNeutrality[0] as CSBuilding).f_bCreateWall ? CSPrefabMgr.CreateWall(out m_arrWall[0], f_position + Vector3.left * f_fRadius *3, transform,
                        CSBattleMgr.f_instance.f_enemyTeam, -1, 30, 2) : null;
                m_wall[1] = null;
                break;
        }
        // Only walls whose GameObject and wall object exist are shown and given the birth animation.
        // Every slot is still appended to the neutral list, including null slots and walls kept
        // from earlier calls.
        for (int i = 0; i < m_arrWall.Length;++i )
        {
            if (m_arrWall[i] != null && m_wall[i] != null)
            {
                m_arrWall[i].SetActive(true);
                m_wall[i].PlayAni(EActionState.eAS_Birth);
            }
            CSBattleMgr.f_instance.f_lstNeutrality.Add(m_wall[i]);
        }
    }
    /// <summary>
    /// Hands the object back to the pool after the given delay instead of destroying it.
    /// </summary>
    public void DestroyBuilding(float fDestroyTime)
    {
        CSPoolManager.DespawnAfterSeconds(gameObject, fDestroyTime);
    }

    public Vector3 GetNearestPos(Vector3 vec3Pos)
    {
        // Ignores the query point and returns the cached centre.
        return m_position;
    }


    public string GetModelName()
    {
        return m_building.f_sBuildingName;
    }

    public void SetSufferEffectPoint(out List<GameObject> lstSufferPoints, out bool bMulSufferPoints)
    {
        // Points whose names contain Suffer are preferred and flagged as several; otherwise Chest
        // matches are used and flagged as a single point.
        lstSufferPoints = GetChildrens("Suffer");
        bMulSufferPoints = true;
        if (lstSufferPoints.Count == 0)
        {
            lstSufferPoints = GetChildrens("Chest");
            bMulSufferPoints = false;
        }
    }

    private List<GameObject> GetChildrens(string sName)
    {
        List<GameObject> lstPoints = new List<GameObject>();
        // Each descendant is reached as a child of its parent in this walk, and names match by
        // substring, so Suffer1 and Suffer2 both count.
        Transform[] allChildren = this.gameObject.GetComponentsInChildren<Transform>();
        foreach (var child in allChildren)
        {
            for (int i = 0; i < child.childCount; i++)
            {
                string str = child.GetChild(i).gameObject.name;
                if (str.Contains(sName))
                {
                    lstPoints.Add(child.GetChild(i).gameObject);
                }
            }
        }
        return lstPoints;
    }

    public GameObject GetChildren(string sName)
    {
        GameObject goPoint = null;
        Transform[] allChildren = this.gameObject.GetComponentsInChildren<Transform>();
        foreach (var child in allChildren)
        {
            for (int i = 0; i < child.childCount; i++)
            {
                if (child.GetChild(i).gameObject.name == sName)
                {
                    goPoint = child.GetChild(i).gameObject;
                    // break leaves only the inner loop, so a later exact match elsewhere in the
                    // hierarchy replaces an earlier one and the last match wins.
                    break;
                }
            }
        }

        return goPoint;
    }
    
    public bool f_bIsPlayer
    {
        get { return m_building.f_bIsPlayer; }
    }
    public GameLogic.ConcretEntity.Building.Building.CSBuilding f_building
    {
        get { return m_building; }
    }

    public Vector3 f_position
    {
        get { return m_position; }
    }
    public float f_fRadius
    {
        get { return m_building.f_fRadius; }
    }

    public float f_fHeight
    {
        get { return m_building.f_fHeight; }
    }

    public bool f_bInsideOfWall
    {
        get { return false; }
    }

    public GameObject f_goTitle
    {
        get { return m_goTitle; }
    }

    public CSWall[] f_arrWall
    {
        get { return m_wall; }
    }

    public void BindingBullet(GameObject goBullet, string tarBone)
    {
        // The bullet becomes a child placed at the building's root position and rotation.
        goBullet.transform.parent = this.transform;
        goBullet.transform.position = this.transform.position;
        goBullet.transform.rotation = this.transform.rotation;
    }

	
}
