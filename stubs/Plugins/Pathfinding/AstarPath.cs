// Stand-in for the A* Pathfinding Project's AstarPath (with this game's added members
// GetSuitGraphPostion and GetGraphIndexByName): holds the loaded graphs and answers nearest-point
// queries. Every graph here is a flat open plane, so the nearest walkable point of a position is
// the position itself. Work items run when flushed, or on the next frame.
using System;
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

public class AstarPath : MonoBehaviour
{
    public static AstarPath active;

    public AstarData astarData = new AstarData();

    private readonly Queue<AstarWorkItem> m_workItems = new Queue<AstarWorkItem>();

    public struct AstarWorkItem
    {
        // Called until it returns true; the argument asks it to finish now.
        public Func<bool, bool> update;

        public AstarWorkItem(Func<bool, bool> update)
        {
            this.update = update;
        }
    }

    public void Awake()
    {
        active = this;
    }

    public void Update()
    {
        FlushWorkItems();
    }

    public void AddWorkItem(AstarWorkItem item)
    {
        m_workItems.Enqueue(item);
    }

    public void FlushWorkItems()
    {
        while (m_workItems.Count > 0)
        {
            AstarWorkItem item = m_workItems.Dequeue();
            if (item.update != null)
            {
                while (!item.update(true))
                {
                }
            }
        }
    }

    // The index of the graph with that name, or uint.MaxValue when no loaded graph has it.
    public uint GetGraphIndexByName(string graphName)
    {
        for (int i = 0; i < astarData.graphs.Count; i++)
        {
            if (astarData.graphs[i].name == graphName)
            {
                return (uint)i;
            }
        }
        return uint.MaxValue;
    }

    public NNInfo GetNearest(Vector3 position, NNConstraint constraint)
    {
        NNInfo info = new NNInfo();
        info.node = new GraphNode();
        info.node.position = position;
        return info;
    }

    public Vector3 GetSuitGraphPostion(Vector3 position, NNConstraint constraint)
    {
        return GetNearest(position, constraint).node.position;
    }

    public Vector3 GetSuitGraphPostion(Vector3 position, int graphIndex)
    {
        NNConstraint constraint = NNConstraint.Default;
        constraint.graphMask = 1 << graphIndex;
        return GetSuitGraphPostion(position, constraint);
    }

    public Vector3 GetSuitGraphPostion(Vector3 position, string graphName)
    {
        return GetSuitGraphPostion(position, (int)GetGraphIndexByName(graphName));
    }
}
