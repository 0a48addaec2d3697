using System;
using System.Collections.Generic;
using System.Linq;
using REX.ModelSynch;
using REX.Geometry;
using Autodesk.REX.Framework;
using Model = REX.ModelSynch.Model;
using Data = REX.ModelSynch.Data;
using ReferenceModel = REX.ModelSynch.ReferenceModel;

namespace SyncPlanning
{
    internal class SyncPlan : IEnumerable<SyncPair>
    {
        private List<SyncPair> levelPairs;
        private List<SyncPair> elementPairs;
        private List<SyncPair> openingPairs;
        private List<SyncPair> groupPairs;
        private List<int> filteredIndices;
        internal List<IPairFilter> Filters;

        internal SyncContext Context;
        private SyncHost host;

        /// <summary>
        /// The plan starts with a single DirectionFilter, so MatchFilters and the filter
        /// configuration methods have one to work with.
        /// </summary>
        internal SyncPlan(SyncHost synch)
        {
            levelPairs = new List<SyncPair>();
            openingPairs = new List<SyncPair>();
            elementPairs = new List<SyncPair>();
            groupPairs = new List<SyncPair>();
            filteredIndices = new List<int>();
            Context = new SyncContext();

            host = synch;
            Filters = new List<IPairFilter>();
            DirectionFilter directionFilter = new DirectionFilter();
            Filters.Add(directionFilter);
        }

        /// <summary>
        /// Method to collect the indices of the element pairs accepted by the filters.
        /// </summary>
        /// <returns>True in case of success, else returns false.</returns>
        internal bool MatchFilters()
        {
            // Indices refer to positions in elementPairs and are rebuilt on each call; an index is
            // added once for every filter that accepts the pair.
            filteredIndices.Clear();
            for (int i = 0; i < elementPairs.Count; i++)
            {
                foreach (IPairFilter filter in Filters)
                {
                    if (filter.fDfVcYZODU(elementPairs[i]) == true)
                        filteredIndices.Add(i);
                }
            }
            return true;
        }

        /// <summary>
        /// Method to apply the matching context to the pairs and set the direction of the group pairs.
        /// </summary>
        /// <returns>True in case of success, else false.</returns>
        internal bool ApplyPairs()
        {
            // Runs before the context is applied to the pairs.
            this.MarkUnchangedPairs();

            foreach (SyncPair pair in levelPairs)
                pair.FmHVyb0V3(Context);
            foreach (SyncPair pair in openingPairs)
                pair.FmHVyb0V3(Context);
            foreach (SyncPair pair in elementPairs)
                pair.FmHVyb0V3(Context);
            // Group pairs take their direction only from the host's synchronization mode: eSendTo
            // maps to eEWsrdVi3 and any other mode to JsXhDpiWy.
            foreach (SyncPair pair in groupPairs)
            {
                if (host.vrXHtteSX() == EnumSynchronizationMode.eSendTo)
                    pair.uwKHcjGrc = SyncDirection.eEWsrdVi3;
                else
                    pair.uwKHcjGrc = SyncDirection.JsXhDpiWy;
            }

            return true;
        }

        /// <summary>
        /// Method to Match the data of both the applications with each other.
        /// </summary>
        /// <returns>True in case of success, else false.</returns>
        internal bool Refresh()
        {
            // Levels and openings are matched before elements and groups, and everything is
            // rematched from the stored array and both models, so any earlier pair state is
            // discarded.
            this.MatchLevels();
            this.MatchOpenings();
            this.MatchElements();
            this.MatchGroups();

            return this.ApplyPairs();
        }

        /// <summary>
        /// Method to Match the level data of both the application with each other based on IDs.
        /// </summary>
        /// <returns>True in case of success, esle false.</returns>
        private bool MatchLevels()
        {
            ReferenceModel.AlwZPc5hcIpVwGsjpM leftIterator = null;
            ReferenceModel.AlwZPc5hcIpVwGsjpM rightIterator = null;

            levelPairs.Clear();
            // Pairs recorded in the previous run come first; a record is used only when both
            // stored identifiers still resolve to an object, so deleted objects drop out of the
            // stored matches.
            foreach (SynchronizationArrayRecord o in host.eEWsrdVi3().SynArray.Levels)
            {
                leftIterator = host.fnpU0kU6C.OoCFTEjEL(o.UniqueId1);
                rightIterator = host.wCwrV2hbr.OoCFTEjEL(o.UniqueId2);

                if (leftIterator != null && rightIterator != null)
                    levelPairs.Add(new SyncPair(leftIterator.wP76G2ovW(), rightIterator.wP76G2ovW()));
            }

            // Every left level not already in a pair gets a one-sided pair; identifiers are
            // compared with IsEqual, not by reference.
            leftIterator = host.fnpU0kU6C.ac();
            while (leftIterator.wP76G2ovW() != null)
            {
                PairMatcher matcher = new PairMatcher(levelPairs, leftIterator.wP76G2ovW().GetUniqueId());
                bool eredmeny = matcher.ExistsOnLeft();
                if (!eredmeny)
                    levelPairs.Add(new SyncPair(leftIterator.wP76G2ovW(), null));

                leftIterator.JEUVuNmPQ();
            }

            // The same pass for the right side; after both passes each level on either side is in
            // at least one pair.
            rightIterator = host.wCwrV2hbr.ac();
            while (rightIterator.wP76G2ovW() != null)
            {
                PairMatcher matcher = new PairMatcher(levelPairs, rightIterator.wP76G2ovW().GetUniqueId());
                bool eredmeny = matcher.ExistsOnRight();
                if (!eredmeny)
                    levelPairs.Add(new SyncPair(null, rightIterator.wP76G2ovW()));

                rightIterator.JEUVuNmPQ();
            }

            return true;
        }

        /// <summary>
        /// Method to Match Opening data of both the applications with each other on the specified identifiers.
        /// </summary>
        /// <returns>True in case of success, else false.</returns>
        private bool MatchOpenings()
        {
            ReferenceModel.QBZA3FJpT11anP9B39 leftIterator = null;
            ReferenceModel.QBZA3FJpT11anP9B39 rightIterator = null;

            openingPairs.Clear();
            foreach (SynchronizationArrayRecord o in host.eEWsrdVi3().SynArray.Openings)
            {
                leftIterator = host.fnpU0kU6C.fnpU0kU6C(o.UniqueId1);
                rightIterator = host.wCwrV2hbr.fnpU0kU6C(o.UniqueId2);

                if (leftIterator != null && rightIterator != null)
                    openingPairs.Add(new SyncPair(leftIterator.wP76G2ovW(), rightIterator.wP76G2ovW()));
            }

            leftIterator = host.fnpU0kU6C.c1K8dShIZ();
            while (leftIterator.wP76G2ovW() != null)
            {
                PairMatcher matcher = new PairMatcher(openingPairs, leftIterator.wP76G2ovW().GetUniqueId());
                bool eredmeny = matcher.ExistsOnLeft();
                if (!eredmeny)
                    openingPairs.Add(new SyncPair(leftIterator.wP76G2ovW(), null));

                leftIterator.JEUVuNmPQ();
            }

            rightIterator = host.wCwrV2hbr.c1K8dShIZ();
            while (rightIterator.wP76G2ovW() != null)
            {
                PairMatcher matcher = new PairMatcher(openingPairs, rightIterator.wP76G2ovW().GetUniqueId());
                bool eredmeny = matcher.ExistsOnRight();
                if (!eredmeny)
                    openingPairs.Add(new SyncPair(null, rightIterator.wP76G2ovW()));

                rightIterator.JEUVuNmPQ();
            }

            return true;
        }

        /// <summary>
        /// Method to Match Element data of both the applications with each other as per the specified identifiers.
        /// </summary>
        private void MatchElements()
        {
            ReferenceModel.lv7UKkdgdfREBA2j2t leftIterator = null;
            ReferenceModel.lv7UKkdgdfREBA2j2t rightIterator = null;

            elementPairs.Clear();
            foreach (SynchronizationArrayRecord o in host.eEWsrdVi3().SynArray.Elems)
            {
                leftIterator = host.fnpU0kU6C.jr6Eu2Ibb(o.UniqueId1);
                rightIterator = host.wCwrV2hbr.jr6Eu2Ibb(o.UniqueId2);

                if (leftIterator != null && rightIterator != null)
                    elementPairs.Add(new SyncPair(leftIterator.wP76G2ovW(), rightIterator.wP76G2ovW()));
            }

            leftIterator = host.fnpU0kU6C.gMVlnRwwV();
            while (leftIterator.wP76G2ovW() != null)
            {
                PairMatcher matcher = new PairMatcher(elementPairs, leftIterator.wP76G2ovW().GetUniqueId());
                bool eredmeny = matcher.ExistsOnLeft();
                if (!eredmeny)
                    elementPairs.Add(new SyncPair(leftIterator.wP76G2ovW(), null));

                leftIterator.JEUVuNmPQ();
            }

            rightIterator = host.wCwrV2hbr.gMVlnRwwV();
            while (rightIterator.wP76G2ovW() != null)
            {
                PairMatcher matcher = new PairMatcher(elementPairs, rightIterator.wP76G2ovW().GetUniqueId());
                bool eredmeny = matcher.ExistsOnRight();
                if (!eredmeny)
                    elementPairs.Add(new SyncPair(null, rightIterator.wP76G2ovW()));

                rightIterator.JEUVuNmPQ();
            }
        }

        /// <summary>
        /// Method to collect the Element Group data of both the applications.
        /// </summary>
        /// <returns>True in case of success, else false.</returns>
        private bool MatchGroups()
        {
            ReferenceModel.SMWjWYwUXru9w1rrkV leftIterator = null;
            ReferenceModel.SMWjWYwUXru9w1rrkV rightIterator = null;

            groupPairs.Clear();

            // Groups are never matched across sides: every group becomes a one-sided pair, so each
            // commit creates a counterpart for the source side's groups.
            leftIterator = host.fnpU0kU6C.wCwrV2hbr();
            while (leftIterator.wP76G2ovW() != null)
            {
                groupPairs.Add(new SyncPair(leftIterator.wP76G2ovW(), null));
                leftIterator.JEUVuNmPQ();
            }

            rightIterator = host.wCwrV2hbr.wCwrV2hbr();
            while (rightIterator.wP76G2ovW() != null)
            {
                groupPairs.Add(new SyncPair(null, rightIterator.wP76G2ovW()));
                rightIterator.JEUVuNmPQ();
            }

            return true;
        }

        private void MarkUnchangedPairs()
        {
        }

        internal void SetDirection(EnumSynchronizationMode enSyncMode)
        {
            // Any mode other than eUpdateFrom maps to eEWsrdVi3.
            SyncDirection direction = SyncDirection.eEWsrdVi3;

            if (enSyncMode == EnumSynchronizationMode.eUpdateFrom)
                direction = SyncDirection.JsXhDpiWy;

            foreach (SyncPair pair in this.levelPairs)
            {
                // Only level pairs with both sides present get the new direction; one-sided level
                // pairs keep theirs, so CommitLevels can still derive it from which side is empty.
                if (pair.H1gsEKZVs != null && pair.lMSThhyri != null)
                    pair.uwKHcjGrc = direction;
            }
            foreach (SyncPair pair in this.elementPairs)
            {
                // The direction held before this call is saved into U7gIkdBgI, so CommitElements
                // can tell which pairs had SyncDirection.wP76G2ovW before the user's mode was
                // applied.
                pair.U7gIkdBgI = pair.uwKHcjGrc;
                pair.uwKHcjGrc = direction;
            }
        }

        internal void OnSynchStarting()
        {
        }

        #region Deal With Additions/Deletions

        /// <summary>
        /// Only the first DirectionFilter in the list is configured; addorDelete is passed through
        /// to it unchanged.
        /// </summary>
        internal void ConfigureFilter(
            SyncDirection direction,
            bool addorDelete)
        {
            foreach (IPairFilter filter in this.Filters)
            {
                DirectionFilter directionFilter = filter as DirectionFilter;
                if (directionFilter != null)
                {
                    directionFilter.EkXCoY53O(direction, addorDelete);
                    break;
                }
            }
        }

        /// <summary>
        /// Returns an empty list when no DirectionFilter is registered.
        /// </summary>
        internal List<SyncDirection> GetFilterDirections()
        {
            foreach (IPairFilter filter in this.Filters)
            {
                DirectionFilter directionFilter = filter as DirectionFilter;
                if (directionFilter != null)
                {
                    return directionFilter.ZGx66IxsX();
                }
            }

            return new List<SyncDirection>();
        }

        #endregion


        internal void OnSynchCompleted()
        {
        }

        #region Update

        /// <summary>
        /// The order matters: levels and openings are committed before elements, because element
        /// remapping looks up the level and opening pairs, and elements before groups, because
        /// group remapping looks up the element pairs.
        /// </summary>
        internal void CommitPairs()
        {
            this.CommitLevels();
            this.CommitOpenings();
            this.CommitElements();
            this.CommitGroups();
        }

        private void CommitLevels()
        {
            foreach (SyncPair pair in this.levelPairs)
            {
                // Pairs with no object on either side are skipped; ExportLevels can produce such
                // pairs by clearing a side whose creation failed.
                if (pair.H1gsEKZVs == null && pair.lMSThhyri == null)
                    continue;

                // A pair without a set direction takes the direction towards its empty side: a
                // right-only pair flows left and a left-only pair flows right, so one-sided levels
                // are always created.
                if (pair.uwKHcjGrc == SyncDirection.wP76G2ovW)
                {
                    if (pair.H1gsEKZVs == null)
                        pair.uwKHcjGrc = SyncDirection.JsXhDpiWy;
                    else if (pair.lMSThhyri == null)
                        pair.uwKHcjGrc = SyncDirection.eEWsrdVi3;
                }
                // With direction eEWsrdVi3, the left object is the source; a pair missing its left
                // object is handled by EkXCoY53O instead of a create.
                if (pair.uwKHcjGrc == SyncDirection.eEWsrdVi3)
                {
                    if (pair.H1gsEKZVs == null)
                    {
                        pair.EkXCoY53O();
                    }
                    else
                    {
                        if (pair.lMSThhyri == null)
                        {
                            pair.lMSThhyri =
                                host.wCwrV2hbr.wP76G2ovW(pair.H1gsEKZVs);
                        }
                        else
                        {
                            pair.lMSThhyri =
                                host.wCwrV2hbr.aSKPKoLB3(pair.H1gsEKZVs, pair.lMSThhyri);
                        }
                    }
                }
                else if (pair.uwKHcjGrc == SyncDirection.JsXhDpiWy)
                {
                    if (pair.lMSThhyri == null)
                    {
                        pair.ZGx66IxsX();
                    }
                    else
                    {
                        if (pair.H1gsEKZVs == null)
                        {
                            pair.H1gsEKZVs =
                                host.fnpU0kU6C.wP76G2ovW(pair.lMSThhyri);
                        }
                        else
                        {
                            pair.H1gsEKZVs =
                                host.fnpU0kU6C.aSKPKoLB3(pair.lMSThhyri, pair.H1gsEKZVs);
                        }
                    }
                }
            }
        }

        private void CommitOpenings()
        {
            foreach (SyncPair pair in this.openingPairs)
            {
                if (pair.H1gsEKZVs == null && pair.lMSThhyri == null)
                    continue;

                if (pair.uwKHcjGrc == SyncDirection.wP76G2ovW)
                {
                    if (pair.H1gsEKZVs == null)
                        pair.uwKHcjGrc = SyncDirection.JsXhDpiWy;
                    else if (pair.lMSThhyri == null)
                        pair.uwKHcjGrc = SyncDirection.eEWsrdVi3;
                }

                if (pair.uwKHcjGrc == SyncDirection.eEWsrdVi3)
                {
                    if (pair.H1gsEKZVs == null)
                    {
                        pair.EkXCoY53O();
                    }
                    else
                    {
                        if (pair.lMSThhyri == null)
                        {
                            pair.lMSThhyri =
                                host.wCwrV2hbr.JsXhDpiWy(pair.H1gsEKZVs);
                        }
                        else
                        {
                            pair.lMSThhyri =
                                host.wCwrV2hbr.vrXHtteSX(pair.H1gsEKZVs, pair.lMSThhyri);
                        }
                    }
                }
                else if (pair.uwKHcjGrc == SyncDirection.JsXhDpiWy)
                {
                    if (pair.lMSThhyri == null)
                    {
                        pair.ZGx66IxsX();
                    }
                    else
                    {
                        if (pair.H1gsEKZVs == null)
                        {
                            pair.H1gsEKZVs =
                                host.fnpU0kU6C.JsXhDpiWy(pair.lMSThhyri);
                        }
                        else
                        {
                            pair.H1gsEKZVs =
                                host.fnpU0kU6C.vrXHtteSX(pair.lMSThhyri, pair.H1gsEKZVs);
                        }
                    }
                }
            }
        }

        private void CommitElements()
        {
            foreach (SyncPair pair in this.elementPairs)
            {
                if (pair.H1gsEKZVs == null && pair.lMSThhyri == null)
                    continue;

                if (pair.uwKHcjGrc == SyncDirection.eEWsrdVi3)
                {
                    if (pair.H1gsEKZVs == null)
                    {
                        pair.ZGx66IxsX();
                    }
                    else
                    {
                        if (pair.lMSThhyri == null)
                        {
                            pair.lMSThhyri =
                                host.wCwrV2hbr.eEWsrdVi3(pair.H1gsEKZVs);
                        }
                        else
                        {
                            // An existing pair on both sides is updated only when the stored
                            // previous direction equals SyncDirection.wP76G2ovW; otherwise the
                            // existing counterpart is kept as it is, but its level and opening
                            // references are still remapped below.
                            if (pair.U7gIkdBgI ==
                                SyncDirection.wP76G2ovW)
                                pair.lMSThhyri =
                                    host.wCwrV2hbr.eRk2q8YPC(
                                        pair.H1gsEKZVs, pair.lMSThhyri, ref pair.ghLS4d43W);
                        }

                        // Remapping runs after the counterpart exists, so the target's level and
                        // opening data can be pointed at the paired objects on its own side;
                        // CommitLevels and CommitOpenings run first in CommitPairs so those pairs
                        // already hold both sides.
                        RemapLevelData(pair);
                        RemapOpeningData(pair);
                    }
                }
                else if (pair.uwKHcjGrc == SyncDirection.JsXhDpiWy)
                {
                    if (pair.lMSThhyri == null)
                    {
                        pair.EkXCoY53O();
                    }
                    else
                    {
                        if (pair.H1gsEKZVs == null)
                        {
                            pair.H1gsEKZVs =
                                host.fnpU0kU6C.eEWsrdVi3(pair.lMSThhyri);
                        }
                        else
                        {
                            if (pair.U7gIkdBgI ==
                                SyncDirection.wP76G2ovW)
                                pair.H1gsEKZVs =
                                    host.fnpU0kU6C.eRk2q8YPC(
                                        pair.lMSThhyri, pair.H1gsEKZVs, ref pair.ghLS4d43W);
                        }

                        RemapLevelData(pair);
                        RemapOpeningData(pair);
                    }
                }
            }
        }

        private void CommitGroups()
        {
            foreach (SyncPair pair in this.groupPairs)
            {
                if (pair.H1gsEKZVs == null && pair.lMSThhyri == null)
                    continue;

                if (pair.uwKHcjGrc == SyncDirection.eEWsrdVi3)
                {
                    if (pair.H1gsEKZVs == null)
                    {
                        pair.ZGx66IxsX();
                    }
                    else
                    {
                        if (pair.lMSThhyri == null)
                        {
                            pair.lMSThhyri =
                                host.wCwrV2hbr.fDfIYZODU(pair.H1gsEKZVs);
                        }

                        RemapGroupElements(pair);
                    }
                }
                else if (pair.uwKHcjGrc == SyncDirection.JsXhDpiWy)
                {
                    if (pair.lMSThhyri == null)
                    {
                        pair.EkXCoY53O();
                    }
                    else
                    {
                        if (pair.H1gsEKZVs == null)
                        {
                            pair.H1gsEKZVs =
                                host.fnpU0kU6C.fDfIYZODU(pair.lMSThhyri);
                        }

                        RemapGroupElements(pair);
                    }
                }
            }
        }

        private void RemapLevelData(SyncPair pair)
        {
            List<Data.DataLevel> dataList1 = pair.H1gsEKZVs.GetLevelData();
            List<Data.DataLevel> dataList2 = pair.lMSThhyri.GetLevelData();

            // Level data is paired by position, so the remap only runs when both lists have the
            // same length; with different counts nothing is remapped and the references keep
            // pointing at the source side's levels.
            if (dataList1.Count == dataList2.Count)
            {
                for (int i = 0; i < dataList1.Count; i++)
                {
                    if (pair.uwKHcjGrc == SyncDirection.eEWsrdVi3)
                        RemapLevel(dataList1[i].LevelRef, dataList2[i], false);
                    else if (pair.uwKHcjGrc == SyncDirection.JsXhDpiWy)
                        RemapLevel(dataList2[i].LevelRef, dataList1[i], true);
                }
            }
        }

        private void RemapLevel(Model.RefLevel refLevel, Data.DataLevel dataLevel, bool inverse)
        {
            // When the level has no pair, or its pair has an empty counterpart, the data keeps its
            // current reference.
            Model.RefLevel refLevel1 = FindPairedLevel(refLevel, inverse);
            if (refLevel1 != null)
            {
                dataLevel.LevelRef = refLevel1;
            }
        }

        private Model.RefLevel FindPairedLevel(Object o1, bool inverse)
        {
            if (inverse == false)
            {
                foreach (SyncPair pair in this.levelPairs)
                {
                    if ((Object)pair.H1gsEKZVs == o1)
                        return (Model.RefLevel)(Object)pair.lMSThhyri;
                }
            }
            else
            {
                foreach (SyncPair pair in this.levelPairs)
                {
                    if ((Object)pair.lMSThhyri == o1)
                        return (Model.RefLevel)(Object)pair.H1gsEKZVs;
                }
            }
            return null;
        }

        private void RemapOpeningData(
            SyncPair pair)
        {
            List<Data.DataOpening> dataList1 = pair.H1gsEKZVs.GetOpeningData();
            List<Data.DataOpening> dataList2 = pair.lMSThhyri.GetOpeningData();

            // Either list may be null; then nothing is remapped, and the lists must also have
            // equal counts because entries are paired by index.
            if (dataList1 != null && dataList2 != null)
            {
                if (dataList1.Count == dataList2.Count)
                {
                    for (int i = 0; i < dataList1.Count; i++)
                    {
                        if (pair.uwKHcjGrc ==
                            SyncDirection.eEWsrdVi3)
                            RemapOpening(dataList1[i].OpeningRef, dataList2[i]);
                        else if (pair.uwKHcjGrc ==
                                 SyncDirection.JsXhDpiWy)
                            RemapOpening(dataList2[i].OpeningRef, dataList1[i]);
                    }
                }
            }
        }

        private void RemapOpening(Model.RefOpening refOpening, Data.DataOpening dataOpening)
        {
            Model.RefOpening refOpening1 = FindPairedOpening(refOpening);
            if (refOpening1 != null)
            {
                dataOpening.OpeningRef = refOpening1;
            }
        }

        private Model.RefOpening FindPairedOpening(Object o1)
        {
            foreach (SyncPair pair in this.openingPairs)
            {
                if ((Object)pair.H1gsEKZVs == o1)
                    return (Model.RefOpening)(Object)pair.lMSThhyri;
                if ((Object)pair.lMSThhyri == o1)
                    return (Model.RefOpening)(Object)pair.H1gsEKZVs;
            }
            return null;
        }

        private void RemapGroupElements(SyncPair pair)
        {
            if (pair.uwKHcjGrc == SyncDirection.eEWsrdVi3)
            {
                if (pair.lMSThhyri != null)
                {
                    Model.RefGroup refGroup = (Model.RefGroup)(Object)pair.lMSThhyri;
                    // Every slot is replaced, including with null when the member element has no
                    // pair, so a group member that was not synchronized leaves an empty reference
                    // in that slot.
                    for (int i = 0; i < refGroup.GroupSize(); i++)
                    {
                        Model.RefElementBase refElementBase =
                            FindPairedElement(refGroup.GetElementFromGroup(i), false);

                        refGroup.ReplaceElementInGroup(i, ref refElementBase);
                    }
                }
            }
            else if (pair.uwKHcjGrc == SyncDirection.JsXhDpiWy)
            {
                if (pair.H1gsEKZVs != null)
                {
                    Model.RefGroup refGroup = (Model.RefGroup)(Object)pair.H1gsEKZVs;
                    for (int i = 0; i < refGroup.GroupSize(); i++)
                    {
                        Model.RefElementBase refElementBase =
                            FindPairedElement(refGroup.GetElementFromGroup(i), true);

                        refGroup.ReplaceElementInGroup(i, ref refElementBase);
                    }
                }
            }
        }

        private Model.RefElementBase FindPairedElement(Object o1, bool inverse)
        {
            if (inverse == false)
            {
                foreach (SyncPair pair in this.elementPairs)
                {
                    if ((Object)pair.H1gsEKZVs == o1)
                        return (Model.RefElementBase)(Object)pair.lMSThhyri;
                }
            }
            else
            {
                foreach (SyncPair pair in this.elementPairs)
                {
                    if ((Object)pair.lMSThhyri == o1)
                        return (Model.RefElementBase)(Object)pair.H1gsEKZVs;
                }
            }
            return null;
        }
        
        /// <summary>
        /// The array is cleared first, so it holds only the pairs of this run; groups are not
        /// written to it.
        /// </summary>
        internal void ExportToArray(ref SynchronizationArray synchronizationArray)
        {
            synchronizationArray.Clear();
            ExportLevels(ref synchronizationArray);
            ExportOpenings(ref synchronizationArray);
            ExportElements(ref synchronizationArray);
        }

        private void ExportOpenings(ref SynchronizationArray synchronizationArray)
        {
            // Openings are recorded as they stand, so that MatchOpenings pairs them again on the
            // next run instead of creating them once more.
            foreach (SyncPair pair in this.openingPairs)
            {
                if (pair.H1gsEKZVs != null && pair.lMSThhyri != null &&
                    pair.H1gsEKZVs.GetUniqueId() != null && pair.lMSThhyri.GetUniqueId() != null)
                    synchronizationArray.Openings.Add(new SynchronizationArrayRecord(pair.H1gsEKZVs.GetUniqueId(), pair.lMSThhyri.GetUniqueId()));
            }
        }

        private void ExportLevels(ref SynchronizationArray synchronizationArray)
        {
            foreach (SyncPair pair in levelPairs)
            {
                if (pair.uwKHcjGrc ==
                    SyncDirection.JsXhDpiWy)
                {
                    // After a left-bound transfer the left object decides the outcome: success
                    // marks the pair xGNCoFBPC, failure marks it fDfIYZODU.
                    if (pair.H1gsEKZVs.UpdateSucceded())
                        pair.uwKHcjGrc = SyncDirection.xGNCoFBPC;
                    else
                    {
                        // A left object whose creation failed is removed from the pair so no
                        // identifier of it is stored.
                        if (pair.H1gsEKZVs.CreationFailed)
                            pair.H1gsEKZVs = null;

                        pair.uwKHcjGrc = SyncDirection.fDfIYZODU;
                    }
                }
                else if (pair.uwKHcjGrc ==
                         SyncDirection.eEWsrdVi3)
                {
                    if (pair.lMSThhyri.UpdateSucceded())
                        pair.uwKHcjGrc = SyncDirection.xGNCoFBPC;
                    else
                    {
                        if (pair.lMSThhyri.CreationFailed)
                            pair.lMSThhyri = null;

                        pair.uwKHcjGrc = SyncDirection.aSKPKoLB3;
                    }
                }

                UniqueId uniqueId1 = null;
                UniqueId uniqueId2 = null;

                if (pair.H1gsEKZVs != null)
                    uniqueId1 = pair.H1gsEKZVs.GetUniqueId();

                if (pair.lMSThhyri != null)
                    uniqueId2 = pair.lMSThhyri.GetUniqueId();

                // Only pairs holding both sides are recorded; these records are what MatchLevels
                // resolves on the next run.
                if (uniqueId1 != null && uniqueId2 != null)
                    synchronizationArray.Levels.Add(new SynchronizationArrayRecord(uniqueId1, uniqueId2));
            }
        }

        private void ExportElements(ref SynchronizationArray synchronizationArray)
        {
            foreach (SyncPair pair in this.elementPairs)
            {
                if (pair.uwKHcjGrc == SyncDirection.JsXhDpiWy)
                {
                    if (pair.H1gsEKZVs.UpdateSucceded())
                    {
                        pair.uwKHcjGrc = SyncDirection.xGNCoFBPC;
                    }
                    else
                    {
                        if (pair.H1gsEKZVs.CreationFailed)
                            pair.H1gsEKZVs = null;

                        pair.uwKHcjGrc = SyncDirection.fDfIYZODU;
                    }
                }
                else if (pair.uwKHcjGrc ==
                         SyncDirection.eEWsrdVi3)
                {
                    if (pair.lMSThhyri.UpdateSucceded())
                        pair.uwKHcjGrc = SyncDirection.xGNCoFBPC;
                    else
                    {
                        if (pair.lMSThhyri.CreationFailed)
                            pair.lMSThhyri = null;

                        pair.uwKHcjGrc = SyncDirection.aSKPKoLB3;
                    }
                }

                UniqueId uniqueId1 = null;
                UniqueId uniqueId2 = null;

                if (pair.H1gsEKZVs != null)
                    uniqueId1 = pair.H1gsEKZVs.GetUniqueId();

                if (pair.lMSThhyri != null)
                    uniqueId2 = pair.lMSThhyri.GetUniqueId();

                // As with levels, one-sided or failed element pairs are not stored and will be
                // matched again as new objects next time.
                if (uniqueId1 != null && uniqueId2 != null)
                    synchronizationArray.Elems.Add(new SynchronizationArrayRecord(uniqueId1, uniqueId2));
            }
        }

        #endregion

        public IEnumerator<SyncPair> GetEnumerator()
        {
            // Only element pairs accepted in the last MatchFilters call are enumerated; indices
            // beyond the current list are skipped in case elementPairs shrank after filtering.
            foreach (int i in this.filteredIndices)
            {
                if (i < this.elementPairs.Count)
                    yield return this.elementPairs[i];
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            foreach (int i in this.filteredIndices)
            {
                if (i < this.elementPairs.Count)
                    yield return this.elementPairs[i];
            }
        }

        /// <summary>
        /// Looks for a pair whose left or right object has the given unique identifier.
        /// </summary>
        private class PairMatcher
        {
            private UniqueId uniqueId;
            private List<SyncPair> pairs;

            internal PairMatcher(List<SyncPair> pairs, UniqueId uid)
            {
                this.uniqueId = uid;
                this.pairs = pairs;
            }

            internal bool ExistsOnLeft()
            {
                return this.pairs.Exists(this.MatchesLeft);
            }

            internal bool ExistsOnRight()
            {
                return this.pairs.Exists(this.MatchesRight);
            }

            private bool MatchesLeft(SyncPair pair)
            {
                if (pair.H1gsEKZVs != null)
                {
                    // Objects without an identifier never match.
                    if (pair.H1gsEKZVs.GetUniqueId() != null)
                        if (pair.H1gsEKZVs.GetUniqueId().IsEqual(this.uniqueId))
                            return true;
                }

                return false;
            }

            private bool MatchesRight(SyncPair pair)
            {
                if (pair.lMSThhyri != null)
                {
                    if (pair.lMSThhyri.GetUniqueId() != null)
                        if (pair.lMSThhyri.GetUniqueId().IsEqual(this.uniqueId))
                            return true;
                }

                return false;
            }
        }
    }
}
