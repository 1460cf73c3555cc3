// Stand-ins for the A* Pathfinding Project's graph data: AstarData (the loaded graphs),
// NavGraph, AstarSerializer (reads a graph file), NNConstraint/NNInfo/GraphNode (nearest-node
// queries). A graph file here is text, one graph name a line (e.g. FloorGraph, SkyGraph); every
// graph is a flat open plane. A blank file loads no graphs.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Pathfinding
{
    public class NavGraph
    {
        public string name;
    }

    public class AstarData
    {
        public List<NavGraph> graphs = new List<NavGraph>();

        // Adds the graphs of the opened file to those already loaded.
        public void DeserializeGraphsPart(Serialization.AstarSerializer serializer)
        {
            graphs.AddRange(serializer.DeserializeGraphs());
        }
    }

    public class NNConstraint
    {
        // Bit i set: graph i may answer the query.
        public int graphMask = -1;

        public static NNConstraint Default
        {
            get { return new NNConstraint(); }
        }
    }

    public struct NNInfo
    {
        public GraphNode node;
    }

    public class GraphNode
    {
        public Vector3 position;
    }
}

namespace Pathfinding.Serialization
{
    public class AstarSerializer
    {
        private string m_sText;

        public AstarSerializer(AstarData data)
        {
        }

        public bool OpenDeserialize(byte[] bytes)
        {
            m_sText = Encoding.UTF8.GetString(bytes ?? new byte[0]);
            return true;
        }

        public List<NavGraph> DeserializeGraphs()
        {
            List<NavGraph> graphs = new List<NavGraph>();
            foreach (string line in m_sText.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                graphs.Add(new NavGraph { name = line.Trim() });
            }
            return graphs;
        }

        public void CloseDeserialize()
        {
            m_sText = null;
        }
    }
}
