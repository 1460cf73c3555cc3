// Stand-ins for the A* Pathfinding Project's local avoidance (RVO), with this game's added
// members (RVOController.Move(velocity, groundY), Reset, f_Dir, bMove, bIslocked, f_bSetRotation,
// range, a Vector3 center, the extra RVOLayer values, IAgent.Neighbours). Each frame an unlocked
// controller moves its object along the asked velocity (at most maxSpeed) on the ground height it
// was given, and faces where it goes. Agents do not steer around each other; Neighbours lists the
// agents of the same simulator within range on the layers the agent collides with.
using System;
using System.Collections.Generic;
using Pathfinding.RVO.Sampled;
using UnityEngine;

namespace Pathfinding.RVO
{
    [Flags]
    public enum RVOLayer
    {
        DefaultAgent = 1 << 0,
        DefaultObstacle = 1 << 1,
        Layer2 = 1 << 2,
        Layer3 = 1 << 3,
        DefaultHero = 1 << 4,
        DefaultSkySolider = 1 << 5,
        DefaultUnderSolider = 1 << 6,
        PlayerFloorSolider = 1 << 7,
        EnemyFloorSolider = 1 << 8,
        // What a side's ground soldiers run into: their own ground soldiers and the heroes.
        PlayerCollider = PlayerFloorSolider | DefaultHero,
        EnemyCollider = EnemyFloorSolider | DefaultHero,
    }

    public interface IAgent
    {
        Agent[] Neighbours { get; }
    }

    public class RVOSimulator : MonoBehaviour
    {
        public static RVOSimulator active;

        internal readonly List<Agent> agents = new List<Agent>();

        public void Awake()
        {
            active = this;
        }
    }

    public class RVOController : MonoBehaviour
    {
        public float radius = 5;
        public float height = 1;
        public Vector3 center;
        public float maxSpeed = 2;
        // How far other agents count as neighbours.
        public float range = 10;
        public bool locked;
        public bool lockWhenNotMoving = true;
        public RVOLayer layer = RVOLayer.DefaultAgent;
        public RVOLayer collidesWith = (RVOLayer)(-1);
        public bool bMove;
        public bool bIslocked;
        // Whether the object turns to face where it moves.
        public bool f_bSetRotation = true;

        private readonly Agent m_agent = new Agent();
        private Vector3 m_velocity;
        private float m_fGroundY;

        public IAgent rvoAgent
        {
            get { return m_agent; }
        }

        public Vector3 position
        {
            get { return transform.position; }
        }

        public Quaternion f_Dir
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        public void OnEnable()
        {
            m_agent.controller = this;
            m_agent.position = transform.position;
            if (RVOSimulator.active != null && !RVOSimulator.active.agents.Contains(m_agent))
            {
                RVOSimulator.active.agents.Add(m_agent);
            }
        }

        public void OnDisable()
        {
            if (RVOSimulator.active != null)
            {
                RVOSimulator.active.agents.Remove(m_agent);
            }
        }

        // Starts the agent again standing still on ground height groundY. The side (bPlayer) is
        // told apart here only by the layers set beside it.
        public void Reset(float groundY, bool bPlayer)
        {
            m_fGroundY = groundY;
            m_velocity = Vector3.zero;
        }

        public void Teleport(Vector3 pos)
        {
            transform.position = pos;
            m_agent.position = pos;
        }

        // Asks for this velocity from now on, walking on ground height groundY.
        public void Move(Vector3 velocity, float groundY)
        {
            m_velocity = velocity;
            m_fGroundY = groundY;
        }

        public void Update()
        {
            Vector3 velocity = new Vector3(m_velocity.x, 0, m_velocity.z);
            if (velocity.magnitude > maxSpeed)
            {
                velocity = velocity.normalized * maxSpeed;
            }
            if (lockWhenNotMoving)
            {
                locked = velocity == Vector3.zero;
            }
            m_agent.radius = radius;
            m_agent.locked = locked;
            if (!locked && bMove && velocity != Vector3.zero)
            {
                Vector3 pos = transform.position + velocity * Time.deltaTime;
                pos.y = m_fGroundY;
                transform.position = pos;
                if (f_bSetRotation)
                {
                    transform.rotation = Quaternion.LookRotation(velocity);
                }
            }
            m_agent.position = transform.position;
        }
    }
}

namespace Pathfinding.RVO.Sampled
{
    public class Agent : IAgent
    {
        public Vector3 position;
        public float radius;
        public bool locked;
        internal RVOController controller;

        public Agent[] Neighbours
        {
            get
            {
                if (RVOSimulator.active == null || controller == null)
                {
                    return null;
                }
                List<Agent> neighbours = new List<Agent>();
                foreach (Agent other in RVOSimulator.active.agents)
                {
                    if (other != this && (other.controller.layer & controller.collidesWith) != 0
                        && (other.position - position).magnitude <= controller.range + other.radius)
                    {
                        neighbours.Add(other);
                    }
                }
                return neighbours.ToArray();
            }
        }
    }
}
