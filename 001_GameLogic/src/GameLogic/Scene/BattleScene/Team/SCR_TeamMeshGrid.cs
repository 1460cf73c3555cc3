/*
 * Keeps each entity's view set up to date on a square grid. CSTeamMeshGridList maps a world
 * position to a cell and stores the entity as a member of that cell. It also registers the entity
 * as an observer of every cell inside a square sized by its view range, in each list of its
 * f_lstRegardfulLayer. Cells link the two sides: a member arriving or leaving calls AddViewRange
 * or RemoveViewRange on the cell's observers, and an observer covering or leaving a cell does the
 * same for the cell's members. On movement only the strips of cells that enter or leave the square
 * are touched.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameLogic.Entity;

namespace GameLogic.Scene.BattleScene.Team
{
    /// <summary>
    /// One cell. m_arrMembers holds entities placed here, keyed by f_uEntityId, and m_arrObservers
    /// holds entities whose view square covers the cell, keyed by the id passed in; a key already
    /// present is overwritten.
    /// </summary>
    class CSTeamMeshGrid
    {
        private Dictionary<int, CSBaseEntity> m_arrMembers = new Dictionary<int, CSBaseEntity>();
        private Dictionary<int, CSBaseEntity> m_arrObservers = new Dictionary<int, CSBaseEntity>();

        /// <summary>
        /// Observers are told before the member is stored, and the member is skipped when it is
        /// also an observer of this cell, so through this path an entity never adds itself to its
        /// own view set.
        /// </summary>
        public void AddMember(CSBaseEntity member)
        {
            foreach (CSBaseEntity observer in m_arrObservers.Values)
            {
                if (member != observer)
                {
                    observer.AddViewRange(member);
                }
            }
            m_arrMembers[member.f_uEntityId] = member;
        }

        /// <summary>
        /// Observers are notified even when the member was not stored in this cell; the return
        /// value only reports whether the dictionary entry existed.
        /// </summary>
        public bool RemoveMember(CSBaseEntity member)
        {
            foreach (CSBaseEntity observer in m_arrObservers.Values)
            {
                if (member != observer)
                {
                    observer.RemoveViewRange(member);
                }
            }
            return m_arrMembers.Remove(member.f_uEntityId);
        }

        public void AddObserver(int uEntityId, CSBaseEntity observer)
        {
            m_arrObservers[uEntityId] = observer;
        }

        public bool RemoveObserver(int uEntityId)
        {
            return m_arrObservers.Remove(uEntityId);
        }

        /// <summary>
        /// Returns the live dictionary, which AddGridInfo and RemoveGridInfo enumerate directly.
        /// </summary>
        public Dictionary<int, CSBaseEntity> f_lstMembers
        {
            get { return m_arrMembers; }
        }
    }

    /// <summary>
    /// Single instance created on the first read of f_Inst. ClearMeshGrids enqueues released cells
    /// here, and the CSTeamMeshGridList constructor asks it for one cell per slot.
    /// </summary>
    class CSTeamGridObjPool
    {
        private CSTeamGridObjPool() 
        {
            m_queGrid = new Queue<CSTeamMeshGrid>();
        }

        private static CSTeamGridObjPool ms_Inst;
        public static CSTeamGridObjPool f_Inst
        {
            get
            {
                if (ms_Inst == null)
                {
                    ms_Inst = new CSTeamGridObjPool();
                }
                return ms_Inst;
            }
        }

        private Queue<CSTeamMeshGrid> m_queGrid;

        public void PushObj(CSTeamMeshGrid grid)
        {
            m_queGrid.Enqueue(grid);
        }

        public CSTeamMeshGrid PopObj()
        {
            if (m_queGrid.Count > 0)
            {
                m_queGrid.Dequeue();
            }
            return new CSTeamMeshGrid(); 
        }
    }

    /// <summary>
    /// A width by height array of cells, each m_fGridSize world units across, centred on the world
    /// origin in the x/z plane. Several lists act as layers: an entity's observer entries span
    /// every list in its f_lstRegardfulLayer, while its membership is only in the list whose
    /// AddMember was called.
    /// </summary>
    class CSTeamMeshGridList
    {
        private int m_uWidth;
        private int m_uHeight;
        private float m_fGridSize;
        private CSTeamMeshGrid[,] m_arrMembers;

        /// <summary>
        /// Fills every slot at once, so no cell is null until ClearMeshGrids runs.
        /// </summary>
        public CSTeamMeshGridList(int uWidth, int uHeight, float fGridSize)
        {
            m_uWidth = uWidth;
            m_uHeight = uHeight;
            m_fGridSize = fGridSize;
            m_arrMembers = new CSTeamMeshGrid[uWidth, uHeight];
            for (int i = 0; i < uWidth; ++i)
            {
                for (int j = 0; j < uHeight; ++j)
                {
                    m_arrMembers[i, j] = CSTeamGridObjPool.f_Inst.PopObj();
                }
            }
        }

        /// <summary>
        /// Hands each cell back to the pool and then drops the whole array; after this, AddMember
        /// returns without doing anything.
        /// </summary>
        public void ClearMeshGrids()
        {
            for (int i = 0; i < m_uWidth; ++i)
            {
                for (int j = 0; j < m_uHeight; ++j)
                {
                    CSTeamGridObjPool.f_Inst.PushObj(m_arrMembers[i, j]);
                    m_arrMembers[i, j] = null;
                }
            }
            m_arrMembers = null;
        }

        /// <summary>
        /// Handles first placement (bIsNew), movement and view-range changes. Membership follows
        /// visibility: the entity leaves its previous cell only if it was visible last time, and
        /// joins the current cell only if CheckVisible is true now. Observer entries are updated
        /// whatever the visibility. The early return skips all work when the entity stayed visible
        /// in the same cell and its range did not change.
        /// </summary>
        public void AddMember(CSBaseEntity member, bool bIsNew = false, bool bChangeRange = false)
        {
            // Released by ClearMeshGrids (CSTeam.ClearTeam) while the battle's characters still run.
            if (m_arrMembers == null)
            {
                return;
            }
            Vector3 v3Pos = member.f_position;
            CSPosition lastPos = member.f_lastGridPos;
            // World x maps to a column with the grid centred on the origin, and odd widths add
            // half a cell so the middle cell straddles zero. For width 10, size 2 and x = 3,
            // floor(1.5) + 5 = 6. For width 9, size 2 and x = -1.2, floor(-0.6 + 0.5) + 4 = 3,
            // while x = 0 gives the middle column 4.
            int nXPos = Mathf.FloorToInt(v3Pos.x / m_fGridSize + m_uWidth % 2 * 0.5f) + m_uWidth / 2;
            int nYPos = Mathf.FloorToInt(v3Pos.z / m_fGridSize + m_uHeight % 2 * 0.5f) + m_uHeight / 2;
            // Positions beyond the grid are pinned to the border cells rather than rejected.
            nXPos = Mathf.Clamp(nXPos, 0, m_uWidth - 1);
            nYPos = Mathf.Clamp(nYPos, 0, m_uHeight - 1);
            CSPosition curPos = new CSPosition(nXPos, nYPos);
            bool bIsVisible = member.CheckVisible();
            bool bLastState = member.f_bLastVisibleState;
            if (bLastState)
            {
                if (!bChangeRange && bIsVisible && (lastPos.x == curPos.x) && (lastPos.y == curPos.y))
                {
                    return;
                }
                // lastPos is only indexed once the entity has been visible before, so
                // f_lastGridPos must have been set by an earlier call by then.
                m_arrMembers[lastPos.x, lastPos.y].RemoveMember(member);
            }
            if (bIsVisible)
            {
                m_arrMembers[curPos.x, curPos.y].AddMember(member);
            }
            if (bChangeRange)
            {
                // The range ring is adjusted around the old cell first; UpdateGridInfo then shifts
                // the square, now at its new size, from the old cell to the new one.
                ChangeRangeUodateGridInfo(member, lastPos);
            }
            // UpdateGridInfo compares against the local lastPos, not this updated field.
            member.f_lastGridPos = curPos;
            UpdateGridInfo(member, lastPos, curPos, bIsNew);

            member.f_bLastVisibleState = bIsVisible;
        }

        /// <summary>
        /// Grows or shrinks the observed square around lastPos from the size given by
        /// f_uLastViewRange to the size given by f_uViewRange, touching only the ring between them.
        /// The ring is split into full-height columns on the left and right, and top and bottom
        /// rows limited to the inner square's columns. For f_uViewRange 3 (border 2, side 5),
        /// f_uLastViewRange 2 (border 1, side 3) and lastPos (5,5), it adds columns 3 and 7 over
        /// rows 3..7, then columns 4..6 at rows 3 and 7: 25 − 9 = 16 cells. Equal ranges change
        /// nothing.
        /// </summary>
        private void ChangeRangeUodateGridInfo(CSBaseEntity member, CSPosition lastPos)
        {
            int nOldCrepingUpdateBorder = member.f_Property.f_uViewRange - 1;
            int nOldCrepingUpdateSide = nOldCrepingUpdateBorder * 2 + 1;

            int nCrepingUpdateBorder = member.f_Property.f_uLastViewRange - 1;
            int nCrepingUpdateSide = nCrepingUpdateBorder * 2 + 1;

            if (nOldCrepingUpdateBorder > nCrepingUpdateBorder)
            {
                AddGridInfo(member, lastPos.x - nOldCrepingUpdateBorder, lastPos.y - nOldCrepingUpdateBorder,
                                                    nOldCrepingUpdateBorder - nCrepingUpdateBorder, nOldCrepingUpdateSide);
                AddGridInfo(member, lastPos.x + nCrepingUpdateBorder + 1, lastPos.y - nOldCrepingUpdateBorder,
                                                    nOldCrepingUpdateBorder - nCrepingUpdateBorder, nOldCrepingUpdateSide);

                AddGridInfo(member, lastPos.x - nCrepingUpdateBorder, lastPos.y - nOldCrepingUpdateBorder,
                                                    nCrepingUpdateSide, nOldCrepingUpdateBorder - nCrepingUpdateBorder);
                AddGridInfo(member, lastPos.x - nCrepingUpdateBorder, lastPos.y + nCrepingUpdateBorder + 1,
                                                    nCrepingUpdateSide, nOldCrepingUpdateBorder - nCrepingUpdateBorder);
            }
            else if (nOldCrepingUpdateBorder < nCrepingUpdateBorder)
            {
                RemoveGridInfo(member, lastPos.x - nCrepingUpdateBorder, lastPos.y - nCrepingUpdateBorder,
                                                        nCrepingUpdateBorder - nOldCrepingUpdateBorder, nCrepingUpdateSide);
                RemoveGridInfo(member, lastPos.x + nOldCrepingUpdateBorder + 1, lastPos.y - nCrepingUpdateBorder,
                                                        nCrepingUpdateBorder - nOldCrepingUpdateBorder, nCrepingUpdateSide);
                RemoveGridInfo(member, lastPos.x - nOldCrepingUpdateBorder, lastPos.y - nCrepingUpdateBorder,
                                                        nOldCrepingUpdateSide, nCrepingUpdateBorder - nOldCrepingUpdateBorder);
                RemoveGridInfo(member, lastPos.x - nOldCrepingUpdateBorder, lastPos.y + nOldCrepingUpdateBorder + 1,
                                                        nOldCrepingUpdateSide, nCrepingUpdateBorder - nOldCrepingUpdateBorder);
            }
        }

        /// <summary>
        /// Keeps the observed square, of side 2·(f_uViewRange − 1) + 1 centred on the entity's
        /// cell, in step with movement. A new entity registers the whole square. Otherwise an
        /// unchanged cell does nothing, and a move removes only the cells that fell out and adds
        /// only those that came in.
        /// </summary>
        private void UpdateGridInfo(CSBaseEntity member, CSPosition lastPos, CSPosition curPos, bool bIsNew)
        {
            int nCrepingUpdateBorder = member.f_Property.f_uViewRange - 1;
            int nCrepingUpdateSide = nCrepingUpdateBorder * 2 + 1;
            if (bIsNew)
            {
                AddGridInfo(member, curPos.x - nCrepingUpdateBorder, curPos.y - nCrepingUpdateBorder,
                    nCrepingUpdateSide, nCrepingUpdateSide);
                return;
            }

            if (lastPos.x == curPos.x && lastPos.y == curPos.y)
            {
                return;
            }

            // The x pass handles whole columns that left or entered, spanning the full side at the
            // old or new rows. The y pass then handles rows only within the columns both squares
            // share, so corner cells are not counted twice.
            int nLenX = Mathf.Abs(curPos.x - lastPos.x);
            int nLenY = Mathf.Abs(curPos.y - lastPos.y);

            int nCurStartY = curPos.y - nCrepingUpdateBorder;
            int nLastStartY = lastPos.y - nCrepingUpdateBorder;
            // nStartX is the first shared column: lastPos.x − border when moving left or not at
            // all, and curPos.x − border when moving right. The shared width is side − nLenX,
            // which is zero or negative, leaving the loops empty, once the move spans a whole
            // side.
            int nStartX = lastPos.x - nCrepingUpdateBorder;

            if (lastPos.x > curPos.x)
            {
                RemoveGridInfo(member, curPos.x + nCrepingUpdateBorder + 1, nLastStartY, nLenX, nCrepingUpdateSide);
                // Min caps the added width at one full side, so a jump longer than the square adds
                // just the new square's columns.
                AddGridInfo(member, curPos.x - nCrepingUpdateBorder, nCurStartY, Mathf.Min(nLenX, nCrepingUpdateSide), nCrepingUpdateSide);

            }
            else if (lastPos.x < curPos.x)
            {
                // Take border 1 and side 3, moving from (5,5) to (6,7). Column 4 over rows 4..6 is
                // removed and column 7 over rows 6..8 is added. Then, over shared columns 5..6,
                // rows 4..5 are removed and rows 7..8 added, which is exactly old minus new and
                // new minus old.
                nStartX = curPos.x - nCrepingUpdateBorder;
                RemoveGridInfo(member, lastPos.x - nCrepingUpdateBorder, nLastStartY, nLenX, nCrepingUpdateSide);
                AddGridInfo(member, curPos.x + nCrepingUpdateBorder + 1 - Mathf.Min(nLenX, nCrepingUpdateSide), nCurStartY, Mathf.Min(nLenX, nCrepingUpdateSide), nCrepingUpdateSide);
            }

            if (lastPos.y > curPos.y)
            {
                RemoveGridInfo(member, nStartX, curPos.y + nCrepingUpdateBorder + 1,
                    nCrepingUpdateSide - nLenX, nLenY);
                AddGridInfo(member, nStartX, nCurStartY,
                    nCrepingUpdateSide - nLenX, nLenY);
            }
            else if (lastPos.y < curPos.y)
            {
                RemoveGridInfo(member, nStartX, nLastStartY,
                    nCrepingUpdateSide - nLenX, nLenY);
                AddGridInfo(member, nStartX, lastPos.y + nCrepingUpdateBorder + 1,
                    nCrepingUpdateSide - nLenX, nLenY);
            }
        }

        /// <summary>
        /// Undoes AddGridInfo over a rectangle: drops this entity's observer entry in each covered
        /// cell of every layer, and removes each of that cell's members from its view set. Parts of
        /// the rectangle below zero are skipped, and reaching this list's width or height ends the
        /// loops. Those bounds come from this list, so every layer is indexed with this list's
        /// dimensions.
        /// </summary>
        private void RemoveGridInfo(CSBaseEntity member, int uStartX, int uStartY, int uWidth, int uHeight)
        {
            List<CSTeamMeshGridList> lstMeshLayer = member.f_lstRegardfulLayer;
            CSTeamMeshGrid[,] arrGrid;
            int nLayerCount = lstMeshLayer.Count;
            int uEntityId = member.f_uEntityId;

            for (int nLayerIndex = 0; nLayerIndex < nLayerCount; ++nLayerIndex)
            {
                arrGrid = lstMeshLayer[nLayerIndex].m_arrMembers;
                for (int nXPos = uStartX; nXPos < uStartX + uWidth && nXPos < m_uWidth; ++nXPos)
                {
                    if (nXPos < 0)
                    {
                        continue;
                    }
                    for (int nYPos = uStartY; nYPos < uStartY + uHeight && nYPos < m_uHeight; ++nYPos)
                    {
                        if (nYPos < 0)
                        {
                            continue;
                        }

                        CSTeamMeshGrid grid = arrGrid[nXPos, nYPos];
                        grid.RemoveObserver(uEntityId);
                        foreach (KeyValuePair<int, CSBaseEntity> keyValue in grid.f_lstMembers)
                        {
                            member.RemoveViewRange(keyValue.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Registers the entity as observer of each covered cell in every layer and adds the cell's
        /// current members to its view set. Later arrivals then reach it through
        /// CSTeamMeshGrid.AddMember. Clipping is the same as in RemoveGridInfo.
        /// </summary>
        private void AddGridInfo(CSBaseEntity member, int uStartX, int uStartY, int uWidth, int uHeight)
        {
            List<CSTeamMeshGridList> lstMeshLayer = member.f_lstRegardfulLayer;
            CSTeamMeshGrid[,] arrGrid;
            int nLayerCount = lstMeshLayer.Count;
            int uEntityId = member.f_uEntityId;
            for (int nLayerIndex = 0; nLayerIndex < nLayerCount; ++nLayerIndex)
            {
                arrGrid = lstMeshLayer[nLayerIndex].m_arrMembers;
                for (int nXPos = uStartX; nXPos < uStartX + uWidth && nXPos < m_uWidth; ++nXPos)
                {
                    if (nXPos < 0)
                    {
                        continue;
                    }
                    for (int nYPos = uStartY; nYPos < uStartY + uHeight && nYPos < m_uHeight; ++nYPos)
                    {
                        if (nYPos < 0)
                        {
                            continue;
                        }

                        CSTeamMeshGrid grid = arrGrid[nXPos, nYPos];
                        grid.AddObserver(uEntityId, member);
                        foreach (KeyValuePair<int, CSBaseEntity> keyValue in grid.f_lstMembers)
                        {
                            member.AddViewRange(keyValue.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Takes the entity out of this list: first its observer entries, then its membership in
        /// the cell at f_lastGridPos. Both need f_lastGridPos from an earlier AddMember and the
        /// array still present, so this belongs before ClearMeshGrids.
        /// </summary>
        public void RemoveMember(CSBaseEntity member)
        {
            CSPosition lastPos = member.f_lastGridPos;
            RemoveObserver(member);
            m_arrMembers[lastPos.x, lastPos.y].RemoveMember(member);
        }

        /// <summary>
        /// Clears observer entries over the same square UpdateGridInfo maintains, clamped to the
        /// grid, in every layer. Only the registrations are removed; the observer's own view set is
        /// not changed here.
        /// </summary>
        private void RemoveObserver(CSBaseEntity observer)
        {
            if (observer.f_lstRegardfulLayer == null || observer.f_lstRegardfulLayer.Count == 0)
            {
                return;
            }
            CSPosition lastPos = observer.f_lastGridPos;
            int nEntityId = observer.f_uEntityId;
            // The square is rebuilt from the current f_uViewRange, which matches the registered
            // cells only once any range change has gone through AddMember with bChangeRange.
            int nWidthBorder = observer.f_Property.f_uViewRange - 1;
            int nXMin = Mathf.Max(0, lastPos.x - nWidthBorder);
            int nXMax = Mathf.Min(m_uWidth - 1, lastPos.x + nWidthBorder);
            int nYMin = Mathf.Max(0, lastPos.y - nWidthBorder);
            int nYMax = Mathf.Min(m_uHeight - 1, lastPos.y + nWidthBorder);
            for (int i = nXMin; i <= nXMax; ++i)
            {
                for (int j = nYMin; j <= nYMax; ++j)
                {
                    for (int n = 0; n < observer.f_lstRegardfulLayer.Count; ++n)
                    {
                        observer.f_lstRegardfulLayer[n].f_arrMembers[i, j].RemoveObserver(nEntityId);
                    }
                }
            }
        }

        public CSTeamMeshGrid[,] f_arrMembers
        {
            get { return m_arrMembers; }
        }
    }

    /// <summary>
    /// Immutable cell coordinate, created anew on each AddMember. Since no equality is defined, the
    /// code compares x and y rather than instances.
    /// </summary>
    class CSPosition
    {
        private int m_x;
        private int m_y;

        public CSPosition(int x, int y)
        {
            m_x = x;
            m_y = y;
        }

        public int x
        {
            get { return m_x; }
        }

        public int y
        {
            get { return m_y; }
        }
    }
}
