/*
 * Scene component for a mine. Awake creates the logic CSMine bound to this object, and Start snaps
 * the object onto the floor graph and caches that position. f_position reads the cache, so it is
 * zero until Start has run. Radius and height come from the CSMine, which needs its own Init
 * first.
 */
using UnityEngine;
using GameEngine.Pool;
using GameEngine.Tick;
using GameLogic.Common;
using GameLogic.UI;
using GameLogic.Config;
using GameLogic.Entity;
using GameLogic.Fight.Sufferer;
using GameLogic.ConcretEntity.Building.Mine;
using Pathfinding;

class SCR_Mine : MonoBehaviour, IMine
{
    GameLogic.ConcretEntity.Building.Mine.CSMine m_mine;

    Vector3 m_position;

    void Awake()
    {
        m_mine = new GameLogic.ConcretEntity.Building.Mine.CSMine(this);
    }

    void Start()
    {
        NNConstraint nnc = NNConstraint.Default;
        nnc.graphMask = 1 << (int)AstarPath.active.GetGraphIndexByName("FloorGraph");
        this.transform.position = AstarPath.active.GetSuitGraphPostion(this.transform.position, nnc);
        m_position = this.transform.position;
    }

    public Vector3 f_position
    {
        get { return m_position; }
    }

    public float f_fRadius
    {
        get { return m_mine.f_fRadius ; }

    }

    public float f_fHeight
    {
        get { return m_mine.f_fHeight; }
    }

    public GameLogic.ConcretEntity.Building.Mine.CSMine f_mine
    {
        get { return m_mine; }
    }
}
