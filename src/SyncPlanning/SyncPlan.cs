/*
 * Builds a synchronization plan between the host's base model, held on the left of each SyncPair,
 * and its target model, held on the right, then carries that plan out. Refresh rebuilds separate
 * pair lists for levels, openings, elements and groups. Pairs come first from the id records
 * stored on the current link, then from one-sided pairs for objects not yet paired. SetDirection
 * applies the user's mode, and CommitPairs clones or copies objects across, then points level,
 * opening and group references at the paired counterparts. ExportToArray records the outcome of
 * each pair and writes the id pairs back for the next Refresh. Enumerating the plan yields only
 * the element pairs chosen by MatchFilters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using REX.ModelSynch;
using REX.Common.Geometry;
using Autodesk.REX.Framework;
using Model = REX.ModelSynch.Model;
using Data = REX.ModelSynch.Data;
using ReferenceModel = REX.ModelSynch.ReferenceModel;

namespace SyncPlanning
{
    /// <summary>
    /// Pair lists are private; outside code reaches pairs only through enumeration, which yields
    /// filtered element pairs and never level, opening or group pairs.
    /// </summary>
    internal class SyncPlan : IEnumerable<SyncPair>
    {
        /// <summary>
        /// Each list is cleared and refilled by its Match method on every Refresh, and its pairs
        /// are modified in place by SetDirection, CommitPairs and the export methods.
        /// </summary>
        private List<SyncPair> levelPairs;
        private List<SyncPair> elementPairs;
        private List<SyncPair> openingPairs;
        private List<SyncPair> groupPairs;
        /// <summary>
        /// Positions in elementPairs accepted by the filters. Only MatchFilters fills this list and
        /// only the enumerators read it, so a Refresh alone leaves it as it was.
        /// </summary>
        private List<int> filteredIndices;
        /// <summary>
        /// Starts with one DirectionFilter. ConfigureFilter and GetFilterDirections both work on
        /// the first DirectionFilter found in this list.
        /// </summary>
        internal List<IPairFilter> Filters;

        /// <summary>
        /// Shared by every Compare call in ApplyPairs, so level, opening and element pairs are all
        /// judged against the same context.
        /// </summary>
        internal SyncContext Context;
        /// <summary>
        /// Source of both reference models, the current link with its stored id records, and the
        /// synchronization mode.
        /// </summary>
        private SyncHost host;

        /// <summary>
        /// All lists start empty, so enumerating the plan yields nothing until Refresh and
        /// MatchFilters have run.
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
            // Cleared first so that indices from an earlier call, which may point at pairs from an
            // earlier Refresh, are not kept.
            filteredIndices.Clear();
            for (int i = 0; i < elementPairs.Count; i++)
            {
                // An index is added once for each filter that accepts the pair. With only the
                // default DirectionFilter, each accepted pair appears once.
                foreach (IPairFilter filter in Filters)
                {
                    if (filter.Accept(elementPairs[i]) == true)
                        filteredIndices.Add(i);
                }
            }
            // Returns true whatever the filters decide, including when no pair is accepted.
            return true;
        }

        /// <summary>
        /// Method to apply the matching context to the pairs and set the direction of the group pairs.
        /// </summary>
        /// <returns>True in case of success, else false.</returns>
        internal bool ApplyPairs()
        {
            this.MarkUnchangedPairs();

            // Level, opening and element pairs get their direction from Compare. Groups are not
            // compared; they take the mode-based direction set below.
            foreach (SyncPair pair in levelPairs)
                pair.Compare(Context);
            foreach (SyncPair pair in openingPairs)
                pair.Compare(Context);
            foreach (SyncPair pair in elementPairs)
                pair.Compare(Context);
            // Group pairs take their direction only from the host's synchronization mode: eSendTo
            // maps to SynchRight and any other mode to SynchLeft.
            foreach (SyncPair pair in groupPairs)
            {
                if (host.GetSynchronizationMode() == EnumSynchronizationMode.eSendTo)
                    pair.Direction = SyncDirection.SynchRight;
                else
                    pair.Direction = SyncDirection.SynchLeft;
            }

            return true;
        }

        /// <summary>
        /// Method to Match the data of both the applications with each other.
        /// </summary>
        /// <returns>True in case of success, else false.</returns>
        internal bool Refresh()
        {
            // Each Match method clears its own list first, so Refresh discards directions and
            // commit results from any earlier run. filteredIndices is not rebuilt here, so
            // MatchFilters has to be called again before enumerating.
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
            // Three passes. Stored records restore known pairs, then unpaired base levels are
            // added as (level, null), then unpaired target levels as (null, level).
            ReferenceModel.ModelLevelIterator leftIterator = null;
            ReferenceModel.ModelLevelIterator rightIterator = null;

            levelPairs.Clear();
            // UniqueId1 is looked up in the base model and UniqueId2 in the target model. A record
            // is kept only if both are still found. If only one survives, that object comes back
            // as a one-sided pair in the passes below.
            foreach (SynchronizationArrayRecord o in host.GetCurrentLink().SynArray.Levels)
            {
                leftIterator = host.BaseRefModel.FindLevel(o.UniqueId1);
                rightIterator = host.TargetRefModel.FindLevel(o.UniqueId2);

                if (leftIterator != null && rightIterator != null)
                    levelPairs.Add(new SyncPair(leftIterator.Current, rightIterator.Current));
            }

            // Example: base has A and B, target has A2 and C, and one record links A to A2. The
            // first pass gives (A, A2); this pass adds (B, null) and the next adds (null, C).
            leftIterator = host.BaseRefModel.GetLevelIterator();
            // The iterator starts at the first level, and the loop ends once Current becomes null
            // after the last MoveNext.
            while (leftIterator.Current != null)
            {
                // PairMatcher compares unique ids across the whole list, so the time for this pass
                // grows with the number of levels times the number of pairs.
                PairMatcher matcher = new PairMatcher(levelPairs, leftIterator.Current.GetUniqueId());
                if (!matcher.ExistsOnLeft())
                    levelPairs.Add(new SyncPair(leftIterator.Current, null));

                leftIterator.MoveNext();
            }

            rightIterator = host.TargetRefModel.GetLevelIterator();
            while (rightIterator.Current != null)
            {
                PairMatcher matcher = new PairMatcher(levelPairs, rightIterator.Current.GetUniqueId());
                if (!matcher.ExistsOnRight())
                    levelPairs.Add(new SyncPair(null, rightIterator.Current));

                rightIterator.MoveNext();
            }

            return true;
        }

        /// <summary>
        /// Method to Match Opening data of both the applications with each other on the specified identifiers.
        /// </summary>
        /// <returns>True in case of success, else false.</returns>
        private bool MatchOpenings()
        {
            ReferenceModel.ModelOpeningIterator leftIterator = null;
            ReferenceModel.ModelOpeningIterator rightIterator = null;

            openingPairs.Clear();
            // Same three passes as MatchLevels, using the opening records and opening lookups of
            // both models.
            foreach (SynchronizationArrayRecord o in host.GetCurrentLink().SynArray.Openings)
            {
                leftIterator = host.BaseRefModel.FindOpening(o.UniqueId1);
                rightIterator = host.TargetRefModel.FindOpening(o.UniqueId2);

                if (leftIterator != null && rightIterator != null)
                    openingPairs.Add(new SyncPair(leftIterator.Current, rightIterator.Current));
            }

            leftIterator = host.BaseRefModel.GetOpeningIterator();
            while (leftIterator.Current != null)
            {
                PairMatcher matcher = new PairMatcher(openingPairs, leftIterator.Current.GetUniqueId());
                if (!matcher.ExistsOnLeft())
                    openingPairs.Add(new SyncPair(leftIterator.Current, null));

                leftIterator.MoveNext();
            }

            rightIterator = host.TargetRefModel.GetOpeningIterator();
            while (rightIterator.Current != null)
            {
                PairMatcher matcher = new PairMatcher(openingPairs, rightIterator.Current.GetUniqueId());
                if (!matcher.ExistsOnRight())
                    openingPairs.Add(new SyncPair(null, rightIterator.Current));

                rightIterator.MoveNext();
            }

            return true;
        }

        /// <summary>
        /// Method to Match Element data of both the applications with each other as per the specified identifiers.
        /// </summary>
        private void MatchElements()
        {
            ReferenceModel.ModelElementIterator leftIterator = null;
            ReferenceModel.ModelElementIterator rightIterator = null;

            elementPairs.Clear();
            // Same three passes as MatchLevels, but with the element records and Find. Unlike the
            // other Match methods, it returns nothing.
            foreach (SynchronizationArrayRecord o in host.GetCurrentLink().SynArray.Elems)
            {
                leftIterator = host.BaseRefModel.Find(o.UniqueId1);
                rightIterator = host.TargetRefModel.Find(o.UniqueId2);

                if (leftIterator != null && rightIterator != null)
                    elementPairs.Add(new SyncPair(leftIterator.Current, rightIterator.Current));
            }

            leftIterator = host.BaseRefModel.GetElementIterator();
            while (leftIterator.Current != null)
            {
                PairMatcher matcher = new PairMatcher(elementPairs, leftIterator.Current.GetUniqueId());
                if (!matcher.ExistsOnLeft())
                    elementPairs.Add(new SyncPair(leftIterator.Current, null));

                leftIterator.MoveNext();
            }

            rightIterator = host.TargetRefModel.GetElementIterator();
            while (rightIterator.Current != null)
            {
                PairMatcher matcher = new PairMatcher(elementPairs, rightIterator.Current.GetUniqueId());
                if (!matcher.ExistsOnRight())
                    elementPairs.Add(new SyncPair(null, rightIterator.Current));

                rightIterator.MoveNext();
            }
        }

        /// <summary>
        /// Method to collect the Element Group data of both the applications.
        /// </summary>
        /// <returns>True in case of success, else false.</returns>
        private bool MatchGroups()
        {
            ReferenceModel.ModelGroupIterator leftIterator = null;
            ReferenceModel.ModelGroupIterator rightIterator = null;

            groupPairs.Clear();

            // Groups are not matched by id. Every group pair has one side null, so CommitGroups
            // either clones a group or marks a side deleted, depending on which side is present.
            leftIterator = host.BaseRefModel.GetGroupIterator();
            while (leftIterator.Current != null)
            {
                groupPairs.Add(new SyncPair(leftIterator.Current, null));
                leftIterator.MoveNext();
            }

            rightIterator = host.TargetRefModel.GetGroupIterator();
            while (rightIterator.Current != null)
            {
                groupPairs.Add(new SyncPair(null, rightIterator.Current));
                rightIterator.MoveNext();
            }

            return true;
        }

        private void MarkUnchangedPairs()
        {
        }

        internal void SetDirection(EnumSynchronizationMode enSyncMode)
        {
            // Any mode other than eUpdateFrom maps to SynchRight.
            SyncDirection direction = SyncDirection.SynchRight;

            // eUpdateFrom is the only mode that sends changes from the target back to the base.
            if (enSyncMode == EnumSynchronizationMode.eUpdateFrom)
                direction = SyncDirection.SynchLeft;

            // Only two-sided level pairs are overwritten. A one-sided level keeps the direction
            // Compare gave it, and CommitLevels resolves NotEqual toward the missing side. Opening
            // and group pairs are not touched here.
            foreach (SyncPair pair in this.levelPairs)
            {
                if (pair.Left != null && pair.Right != null)
                    pair.Direction = direction;
            }
            // Unlike levels, every element pair is overwritten, one-sided ones included.
            foreach (SyncPair pair in this.elementPairs)
            {
                // The direction held before this call is saved into PreviousDirection, so
                // CommitElements can tell which pairs had SyncDirection.NotEqual before the user's
                // mode was applied.
                pair.PreviousDirection = pair.Direction;
                pair.Direction = direction;
            }
        }

        internal void OnSynchStarting()
        {
        }

        #region Deal With Additions/Deletions

        /// <summary>
        /// The change affects enumeration only after MatchFilters runs again, because
        /// filteredIndices is not rebuilt here.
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
                    // Only the first DirectionFilter is updated; the break skips any later ones.
                    directionFilter.UpdateFilter(direction, addorDelete);
                    break;
                }
            }
        }

        /// <summary>
        /// Returns an empty list when no DirectionFilter is present in Filters.
        /// </summary>
        internal List<SyncDirection> GetFilterDirections()
        {
            foreach (IPairFilter filter in this.Filters)
            {
                DirectionFilter directionFilter = filter as DirectionFilter;
                if (directionFilter != null)
                {
                    return directionFilter.GetDirections();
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
        /// Order matters. Levels and openings are committed first, so their pairs already hold the
        /// new counterparts when element remapping looks them up. Elements come before groups so
        /// group membership can be mapped to committed elements.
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
                // A pair whose sides have both been cleared, for example by a failed creation in
                // an earlier export, is skipped.
                if (pair.Left == null && pair.Right == null)
                    continue;

                // A NotEqual pair with one side missing is turned toward that side. For example,
                // (null, X) becomes SynchLeft and X is cloned into the base model. A NotEqual pair
                // with both sides present keeps NotEqual and is not committed.
                if (pair.Direction == SyncDirection.NotEqual)
                {
                    if (pair.Left == null)
                        pair.Direction = SyncDirection.SynchLeft;
                    else if (pair.Right == null)
                        pair.Direction = SyncDirection.SynchRight;
                }
                // With direction SynchRight, the left object is the source; a pair missing its left
                // object is handled by MarkLeftDeleted instead of a create.
                if (pair.Direction == SyncDirection.SynchRight)
                {
                    if (pair.Left == null)
                    {
                        pair.MarkLeftDeleted();
                    }
                    else
                    {
                        // A missing counterpart is created with Clone; an existing one is updated
                        // with Copy. Either way the result replaces the stored side, so later
                        // remaps find the object the model now holds.
                        if (pair.Right == null)
                        {
                            pair.Right =
                                host.TargetRefModel.CloneModelLevel(pair.Left);
                        }
                        else
                        {
                            pair.Right =
                                host.TargetRefModel.CopyModelLevel(pair.Left, pair.Right);
                        }
                    }
                }
                else if (pair.Direction == SyncDirection.SynchLeft)
                {
                    // Mirror of the SynchRight branch, with the right object as source and the
                    // base model receiving the clone or copy.
                    if (pair.Right == null)
                    {
                        pair.MarkRightDeleted();
                    }
                    else
                    {
                        if (pair.Left == null)
                        {
                            pair.Left =
                                host.BaseRefModel.CloneModelLevel(pair.Right);
                        }
                        else
                        {
                            pair.Left =
                                host.BaseRefModel.CopyModelLevel(pair.Right, pair.Left);
                        }
                    }
                }
            }
        }

        private void CommitOpenings()
        {
            // Same rules as CommitLevels, using the opening clone and copy calls.
            foreach (SyncPair pair in this.openingPairs)
            {
                if (pair.Left == null && pair.Right == null)
                    continue;

                if (pair.Direction == SyncDirection.NotEqual)
                {
                    if (pair.Left == null)
                        pair.Direction = SyncDirection.SynchLeft;
                    else if (pair.Right == null)
                        pair.Direction = SyncDirection.SynchRight;
                }

                if (pair.Direction == SyncDirection.SynchRight)
                {
                    if (pair.Left == null)
                    {
                        pair.MarkLeftDeleted();
                    }
                    else
                    {
                        if (pair.Right == null)
                        {
                            pair.Right =
                                host.TargetRefModel.CloneModelOpening(pair.Left);
                        }
                        else
                        {
                            pair.Right =
                                host.TargetRefModel.CopyModelOpening(pair.Left, pair.Right);
                        }
                    }
                }
                else if (pair.Direction == SyncDirection.SynchLeft)
                {
                    if (pair.Right == null)
                    {
                        pair.MarkRightDeleted();
                    }
                    else
                    {
                        if (pair.Left == null)
                        {
                            pair.Left =
                                host.BaseRefModel.CloneModelOpening(pair.Right);
                        }
                        else
                        {
                            pair.Left =
                                host.BaseRefModel.CopyModelOpening(pair.Right, pair.Left);
                        }
                    }
                }
            }
        }

        private void CommitElements()
        {
            // Unlike levels and openings, no NotEqual direction is resolved here. Element pairs
            // rely on SetDirection having given them a direction, and a pair left NotEqual is
            // skipped.
            foreach (SyncPair pair in this.elementPairs)
            {
                if (pair.Left == null && pair.Right == null)
                    continue;

                if (pair.Direction == SyncDirection.SynchRight)
                {
                    if (pair.Left == null)
                    {
                        pair.MarkRightDeleted();
                    }
                    else
                    {
                        if (pair.Right == null)
                        {
                            pair.Right =
                                host.TargetRefModel.CloneModelElement(pair.Left);
                        }
                        else
                        {
                            // An existing pair on both sides is updated only when the stored
                            // previous direction equals SyncDirection.NotEqual; otherwise the
                            // existing counterpart is kept as it is, but its level and opening
                            // references are still remapped below.
                            if (pair.PreviousDirection ==
                                SyncDirection.NotEqual)
                                pair.Right =
                                    host.TargetRefModel.CopyModelElement(
                                        pair.Left, pair.Right, ref pair.Differences);
                        }

                        // Runs after the clone or copy, so the counterpart's level and opening
                        // references are pointed at the paired objects in its own model.
                        RemapLevelData(pair);
                        RemapOpeningData(pair);
                    }
                }
                else if (pair.Direction == SyncDirection.SynchLeft)
                {
                    if (pair.Right == null)
                    {
                        pair.MarkLeftDeleted();
                    }
                    else
                    {
                        if (pair.Left == null)
                        {
                            pair.Left =
                                host.BaseRefModel.CloneModelElement(pair.Right);
                        }
                        else
                        {
                            // Differences is passed by reference, so CopyModelElement can change
                            // the pair's stored differences in either direction.
                            if (pair.PreviousDirection ==
                                SyncDirection.NotEqual)
                                pair.Left =
                                    host.BaseRefModel.CopyModelElement(
                                        pair.Right, pair.Left, ref pair.Differences);
                        }

                        RemapLevelData(pair);
                        RemapOpeningData(pair);
                    }
                }
            }
        }

        private void CommitGroups()
        {
            // Existing group counterparts are not copied. Only a missing group is cloned; in both
            // cases the group's membership is then remapped.
            foreach (SyncPair pair in this.groupPairs)
            {
                if (pair.Left == null && pair.Right == null)
                    continue;

                if (pair.Direction == SyncDirection.SynchRight)
                {
                    if (pair.Left == null)
                    {
                        pair.MarkRightDeleted();
                    }
                    else
                    {
                        if (pair.Right == null)
                        {
                            pair.Right =
                                host.TargetRefModel.CloneModelGroup(pair.Left);
                        }

                        RemapGroupElements(pair);
                    }
                }
                else if (pair.Direction == SyncDirection.SynchLeft)
                {
                    if (pair.Right == null)
                    {
                        pair.MarkLeftDeleted();
                    }
                    else
                    {
                        if (pair.Left == null)
                        {
                            pair.Left =
                                host.BaseRefModel.CloneModelGroup(pair.Right);
                        }

                        RemapGroupElements(pair);
                    }
                }
            }
        }

        /// <summary>
        /// Level data is matched by position. If the two sides hold different counts, nothing is
        /// remapped.
        /// </summary>
        private void RemapLevelData(SyncPair pair)
        {
            List<Data.DataLevel> dataList1 = pair.Left.GetLevelData();
            List<Data.DataLevel> dataList2 = pair.Right.GetLevelData();

            if (dataList1.Count == dataList2.Count)
            {
                for (int i = 0; i < dataList1.Count; i++)
                {
                    // Example: with SynchRight, left data item 0 refers to base level L1, which is
                    // paired with target level T1, so right data item 0 gets T1. If no pair is
                    // found, the reference is left as it was.
                    if (pair.Direction == SyncDirection.SynchRight)
                        RemapLevel(dataList1[i].LevelRef, dataList2[i], false);
                    else if (pair.Direction == SyncDirection.SynchLeft)
                        RemapLevel(dataList2[i].LevelRef, dataList1[i], true);
                }
            }
        }

        private void RemapLevel(Model.RefLevel refLevel, Data.DataLevel dataLevel, bool inverse)
        {
            Model.RefLevel refLevel1 = FindPairedLevel(refLevel, inverse);
            if (refLevel1 != null)
            {
                dataLevel.LevelRef = refLevel1;
            }
        }

        /// <summary>
        /// Matches by object reference, not by unique id, and returns the first hit. inverse false
        /// searches left sides and returns the right one. A hit on a one-sided pair returns null.
        /// </summary>
        private Model.RefLevel FindPairedLevel(Object o1, bool inverse)
        {
            if (inverse == false)
            {
                foreach (SyncPair pair in this.levelPairs)
                {
                    if (pair.Left == o1)
                        return (Model.RefLevel)pair.Right;
                }
            }
            else
            {
                foreach (SyncPair pair in this.levelPairs)
                {
                    if (pair.Right == o1)
                        return (Model.RefLevel)pair.Left;
                }
            }
            return null;
        }

        private void RemapOpeningData(
            SyncPair pair)
        {
            // Unlike RemapLevelData, either list may be null here, in which case nothing is
            // remapped.
            List<Data.DataOpening> dataList1 = pair.Left.GetOpeningData();
            List<Data.DataOpening> dataList2 = pair.Right.GetOpeningData();

            if (dataList1 != null && dataList2 != null)
            {
                if (dataList1.Count == dataList2.Count)
                {
                    for (int i = 0; i < dataList1.Count; i++)
                    {
                        // The reference is always read from the source side and written to the
                        // counterpart at the same position.
                        if (pair.Direction ==
                            SyncDirection.SynchRight)
                            RemapOpening(dataList1[i].OpeningRef, dataList2[i]);
                        else if (pair.Direction ==
                                 SyncDirection.SynchLeft)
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

        /// <summary>
        /// Searches both sides in one pass, without a direction flag, and returns the other side of
        /// the first pair holding o1 by reference.
        /// </summary>
        private Model.RefOpening FindPairedOpening(Object o1)
        {
            foreach (SyncPair pair in this.openingPairs)
            {
                if (pair.Left == o1)
                    return (Model.RefOpening)pair.Right;
                if (pair.Right == o1)
                    return (Model.RefOpening)pair.Left;
            }
            return null;
        }

        /// <summary>
        /// The group on the destination side is walked by position. Each member is replaced by its
        /// paired element in that side's model.
        /// </summary>
        private void RemapGroupElements(SyncPair pair)
        {
            if (pair.Direction == SyncDirection.SynchRight)
            {
                if (pair.Right != null)
                {
                    Model.RefGroup refGroup = (Model.RefGroup)pair.Right;
                    for (int i = 0; i < refGroup.GroupSize(); i++)
                    {
                        // The member is looked up on the left side of the element pairs, so a
                        // base-model element is replaced by its target counterpart. The value
                        // passed on may be null when no element pair holds the member.
                        Model.RefElementBase refElementBase =
                            FindPairedElement(refGroup.GetElementFromGroup(i), false);

                        refGroup.ReplaceElementInGroup(i, ref refElementBase);
                    }
                }
            }
            else if (pair.Direction == SyncDirection.SynchLeft)
            {
                if (pair.Left != null)
                {
                    Model.RefGroup refGroup = (Model.RefGroup)pair.Left;
                    for (int i = 0; i < refGroup.GroupSize(); i++)
                    {
                        // Mirror lookup on the right side of the element pairs, for groups sent to
                        // the base model.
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
                    if (pair.Left == o1)
                        return (Model.RefElementBase)pair.Right;
                }
            }
            else
            {
                foreach (SyncPair pair in this.elementPairs)
                {
                    if (pair.Right == o1)
                        return (Model.RefElementBase)pair.Left;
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
                // A record needs both objects and both unique ids. Opening directions are not
                // updated here, unlike in the level and element exports.
                if (pair.Left != null && pair.Right != null &&
                    pair.Left.GetUniqueId() != null && pair.Right.GetUniqueId() != null)
                    synchronizationArray.Openings.Add(new SynchronizationArrayRecord(pair.Left.GetUniqueId(), pair.Right.GetUniqueId()));
            }
        }

        /// <summary>
        /// Two steps per pair. First, a pair that was sent in either direction is judged by its
        /// destination object. Then the pair's id record is written if both sides still exist.
        /// </summary>
        private void ExportLevels(ref SynchronizationArray synchronizationArray)
        {
            foreach (SyncPair pair in levelPairs)
            {
                if (pair.Direction ==
                    SyncDirection.SynchLeft)
                {
                    // After a left-bound transfer the left object decides the outcome: success
                    // marks the pair Equal, failure marks it ErrorLeft.
                    if (pair.Left.UpdateSucceded())
                        pair.Direction = SyncDirection.Equal;
                    else
                    {
                        // Clearing the failed side leaves the pair one-sided, so no record is
                        // written for it below.
                        if (pair.Left.CreationFailed)
                            pair.Left = null;

                        pair.Direction = SyncDirection.ErrorLeft;
                    }
                }
                else if (pair.Direction ==
                         SyncDirection.SynchRight)
                {
                    // Mirror of the left case: the right object decides the outcome, and failure
                    // marks the pair ErrorRight.
                    if (pair.Right.UpdateSucceded())
                        pair.Direction = SyncDirection.Equal;
                    else
                    {
                        if (pair.Right.CreationFailed)
                            pair.Right = null;

                        pair.Direction = SyncDirection.ErrorRight;
                    }
                }

                // Records are written for every two-sided pair, whatever its direction after the
                // step above.
                UniqueId uniqueId1 = null;
                UniqueId uniqueId2 = null;

                if (pair.Left != null)
                    uniqueId1 = pair.Left.GetUniqueId();

                if (pair.Right != null)
                    uniqueId2 = pair.Right.GetUniqueId();

                if (uniqueId1 != null && uniqueId2 != null)
                    synchronizationArray.Levels.Add(new SynchronizationArrayRecord(uniqueId1, uniqueId2));
            }
        }

        /// <summary>
        /// Same two steps as ExportLevels, applied to element pairs and written to Elems.
        /// </summary>
        private void ExportElements(ref SynchronizationArray synchronizationArray)
        {
            foreach (SyncPair pair in this.elementPairs)
            {
                if (pair.Direction == SyncDirection.SynchLeft)
                {
                    if (pair.Left.UpdateSucceded())
                    {
                        pair.Direction = SyncDirection.Equal;
                    }
                    else
                    {
                        // Clearing the failed side means no record is written below, so on the
                        // next Refresh the surviving object appears as a one-sided pair.
                        if (pair.Left.CreationFailed)
                            pair.Left = null;

                        pair.Direction = SyncDirection.ErrorLeft;
                    }
                }
                else if (pair.Direction ==
                         SyncDirection.SynchRight)
                {
                    if (pair.Right.UpdateSucceded())
                        pair.Direction = SyncDirection.Equal;
                    else
                    {
                        if (pair.Right.CreationFailed)
                            pair.Right = null;

                        pair.Direction = SyncDirection.ErrorRight;
                    }
                }

                UniqueId uniqueId1 = null;
                UniqueId uniqueId2 = null;

                if (pair.Left != null)
                    uniqueId1 = pair.Left.GetUniqueId();

                if (pair.Right != null)
                    uniqueId2 = pair.Right.GetUniqueId();

                if (uniqueId1 != null && uniqueId2 != null)
                    synchronizationArray.Elems.Add(new SynchronizationArrayRecord(uniqueId1, uniqueId2));
            }
        }

        #endregion

        /// <summary>
        /// Yields only element pairs whose positions MatchFilters recorded, in the order they were
        /// recorded.
        /// </summary>
        public IEnumerator<SyncPair> GetEnumerator()
        {
            foreach (int i in this.filteredIndices)
            {
                // The bound check skips recorded positions past the end of elementPairs, which can
                // happen when a Refresh produced fewer pairs than the last MatchFilters call saw.
                if (i < this.elementPairs.Count)
                    yield return this.elementPairs[i];
            }
        }

        /// <summary>
        /// Non-generic form with the same filtered sequence.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            foreach (int i in this.filteredIndices)
            {
                if (i < this.elementPairs.Count)
                    yield return this.elementPairs[i];
            }
        }

        /// <summary>
        /// Matches by UniqueId.IsEqual, not by reference. A pair side that is null, or whose unique
        /// id is null, never matches.
        /// </summary>
        private class PairMatcher
        {
            private UniqueId uniqueId;
            private List<SyncPair> pairs;

            /// <summary>
            /// Holds the caller's list, not a copy, so pairs added between lookups are seen by the
            /// next search.
            /// </summary>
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
                if (pair.Left != null)
                {
                    if (pair.Left.GetUniqueId() != null)
                        if (pair.Left.GetUniqueId().IsEqual(this.uniqueId))
                            return true;
                }

                return false;
            }

            private bool MatchesRight(SyncPair pair)
            {
                if (pair.Right != null)
                {
                    if (pair.Right.GetUniqueId() != null)
                        if (pair.Right.GetUniqueId().IsEqual(this.uniqueId))
                            return true;
                }

                return false;
            }
        }
    }
}
