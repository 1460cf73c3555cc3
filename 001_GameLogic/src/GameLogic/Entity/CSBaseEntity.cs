/*
 * Base for battle entities: reads position and radius from a wrapped IBaseEntity, keeps a list of
 * entities in view, and keeps the entity registered in a team mesh grid layer. View-range changes
 * are gated by a wall test against a fort picked by the member's bf flag, and subclasses react
 * through the OnAddViewRange and OnRemoveViewRange hooks. Layer membership starts in InitMeshInfo,
 * is renewed on every OnLateUpdate, and is paused and resumed by RemoveInLayer and ReAddToLayer.
 */
namespace GameLogic.Entity
{
    using GameLogic.ConcretEntity.Building.Fort;
    using GameLogic.Scene.BattleScene;
    using GameLogic.Scene.BattleScene.Team;
    using GameLogic.Scene.BattleScene.Update;
    using System.Collections.Generic;
    using UnityEngine;

    internal abstract class CSBaseEntity
    {
        private IBaseEntity m_entity;
        private CSBaseEntityProperty m_property;
        private CSPosition m_vec2LastGridPos;
        private CSTeamMeshGridList m_curLayer;
        private List<CSTeamMeshGridList> m_lstRegardfulLayer;
        private List<CSBaseEntity> m_lstViewRange;
        private bool m_bInView;
        protected int m_uEntityId;
        private bool m_bLastVisibleState;
        private bool m_bChangeRange;
        private bool m_bRemoveInLayer;
        protected bool bf;

        /// <summary>
        /// A null entity leaves m_entity unset, so f_position and f_fRadius throw unless a subclass
        /// overrides them. The property arrives later through SetProperty and must be set before
        /// ChangeViewRange runs.
        /// </summary>
        public CSBaseEntity(IBaseEntity entity)
        {
            if (entity != null)
            {
                this.m_entity = entity;
            }
            this.m_lstViewRange = new List<CSBaseEntity>();
        }

        public void AddViewRange(CSBaseEntity member)
        {
            // When member.bf is true the player team's fort is tested, otherwise the enemy's. A
            // member inside that fort's wall is neither listed nor passed to the hook. There is no
            // duplicate check, so adding a member twice lists it twice.
            CSFort fort = (!member.bf) ? CSBattleMgr.f_instance.f_enemyTeam.f_fort : CSBattleMgr.f_instance.f_playerTeam.f_fort;
            if ((fort == null) || !fort.CheckInWall(member.f_position))
            {
                this.m_lstViewRange.Add(member);
                this.m_bInView = true;
                this.OnAddViewRange(member);
            }
        }

        /// <summary>
        /// The flag is passed to the layer on the next OnLateUpdate or ReAddToLayer, and
        /// OnLateUpdate then clears it.
        /// </summary>
        public void ChangeViewRange(int uAddViewRange)
        {
            this.m_bChangeRange = true;
            this.m_property.ChangeViewRange(uAddViewRange);
        }

        public void ClearViewRange()
        {
            this.m_lstViewRange.Clear();
        }

        public virtual bool CheckVisible()
        {
            return true;
        }

        public virtual Vector3 GetNearestPos(Vector3 vec3Pos)
        {
            return this.f_position;
        }

        /// <summary>
        /// Both layer fields must be set here before the other layer methods do anything. This
        /// first AddMember passes true, unlike the per-frame calls.
        /// </summary>
        public void InitMeshInfo(CSTeamMeshGridList curLayer, List<CSTeamMeshGridList> lstRegardfulLayer)
        {
            this.m_curLayer = curLayer;
            this.m_lstRegardfulLayer = lstRegardfulLayer;
            this.m_curLayer.AddMember(this, true, false);
            this.m_bRemoveInLayer = false;
            this.OnInitMeshInfo();
        }

        public virtual void OnAddViewRange(CSBaseEntity member)
        {
        }

        public virtual void OnInitMeshInfo()
        {
        }

        /// <summary>
        /// Re-adds the entity on every late update unless RemoveInLayer was called. The
        /// range-change flag is cleared even while the entity is out of the layer, so a change made
        /// during that time is not passed on.
        /// </summary>
        public virtual void OnLateUpdate()
        {
            if ((this.m_curLayer != null) && !this.m_bRemoveInLayer)
            {
                this.m_curLayer.AddMember(this, false, this.m_bChangeRange);
            }
            this.m_bChangeRange = false;
        }

        public virtual void OnRemoveViewRange(CSBaseEntity member)
        {
        }

        /// <summary>
        /// Clears the removed state so OnLateUpdate resumes re-adding; m_bChangeRange is passed but
        /// left set.
        /// </summary>
        public void ReAddToLayer()
        {
            if (this.m_curLayer != null)
            {
                this.m_curLayer.AddMember(this, false, this.m_bChangeRange);
                this.m_bRemoveInLayer = false;
            }
        }

        /// <summary>
        /// Sets the removed state so OnLateUpdate stops re-adding until ReAddToLayer or
        /// InitMeshInfo is called.
        /// </summary>
        public void RemoveInLayer()
        {
            if (this.m_curLayer != null)
            {
                this.m_curLayer.RemoveMember(this);
                this.m_bRemoveInLayer = true;
            }
        }

        /// <summary>
        /// A listed member is removed wherever it stands; otherwise the same wall test as
        /// AddViewRange decides whether the removal hook is called.
        /// </summary>
        public void RemoveViewRange(CSBaseEntity member)
        {
            CSFort fort = (!member.bf) ? CSBattleMgr.f_instance.f_enemyTeam.f_fort : CSBattleMgr.f_instance.f_playerTeam.f_fort;
            bool removed = false;
            for (int i = 0; i < this.m_lstViewRange.Count; i++)
            {
                if (this.m_lstViewRange[i] == member)
                {
                    this.m_lstViewRange.RemoveAt(i);
                    removed = true;
                    break;
                }
            }
            if (removed || (fort == null) || !fort.CheckInWall(member.f_position))
            {
                this.OnRemoveViewRange(member);
            }
        }

        protected void SetProperty(CSBaseEntityProperty property)
        {
            this.m_property = property;
        }

        public CSBaseEntityProperty f_Property
        {
            get
            {
                return this.m_property;
            }
        }

        public CSPosition f_lastGridPos
        {
            get
            {
                return this.m_vec2LastGridPos;
            }
            set
            {
                this.m_vec2LastGridPos = value;
            }
        }

        public List<CSTeamMeshGridList> f_lstRegardfulLayer
        {
            get
            {
                return this.m_lstRegardfulLayer;
            }
        }

        public List<CSBaseEntity> f_lstViewRange
        {
            get
            {
                return this.m_lstViewRange;
            }
        }

        /// <summary>
        /// Reading clears the flag, so it reports whether AddViewRange listed anyone since the last
        /// read; a second read returns false.
        /// </summary>
        public bool f_bInView
        {
            get
            {
                bool result = this.m_bInView;
                this.m_bInView = false;
                return result;
            }
        }

        public bool f_bLastVisibleState
        {
            get
            {
                return this.m_bLastVisibleState;
            }
            set
            {
                this.m_bLastVisibleState = value;
            }
        }

        public int f_uEntityId
        {
            get
            {
                return this.m_uEntityId;
            }
            set
            {
                this.m_uEntityId = value;
            }
        }

        /// <summary>
        /// Setting the position does nothing in the base class.
        /// </summary>
        public virtual Vector3 f_position
        {
            get
            {
                return this.m_entity.f_position;
            }
            set
            {
            }
        }

        public virtual float f_fRadius
        {
            get
            {
                return this.m_entity.f_fRadius;
            }
        }
    }
}
