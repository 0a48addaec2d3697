/*
 * Pairs the levels, openings, elements and groups of a base model with those of a target model,
 * gives each pair a direction, and then copies, clones or erases items so that the two models
 * agree. CompareModels builds the four pair lists from the active link's stored records plus any
 * unlinked items, then runs each pair's comparison. SetDefaultSynchMode and the display filters
 * may then adjust states, and Synchronize applies them. GetSynchronizationResult settles each
 * outcome and writes back the links for the next run. Synchronize needs CompareModels first, and
 * enumeration yields only the element pairs chosen by the last Filter call.
 */
using System;
using System.Collections.Generic;
using Autodesk.REX.Framework;

namespace REX.ModelSynch
{
    internal class CmpComparer : IEnumerable<CmpItemPair>
    {
        /// <summary>
        /// In every pair list ElemRef1 is the base-model item and ElemRef2 the target-model item;
        /// either may be null when the item exists on one side only.
        /// </summary>
        private List<CmpItemPair> LevelPairList;
        private List<CmpItemPair> ElemPairList;
        private List<CmpItemPair> OpeningPairList;
        private List<CmpItemPair> GroupPairList;
        /// <summary>
        /// Indices into ElemPairList, rebuilt by Filter and read by the enumerators. The
        /// pre-compare passes do not clear it, so it can hold stale or out-of-range indices until
        /// Filter runs again.
        /// </summary>
        private List<int> FilteredList;
        internal List<CmpDisplayFilter> FilterList;
        /// <summary>
        /// Passed to the Compare call of every level, opening and element pair.
        /// </summary>
        internal CmpInfo CompareInfo;
        /// <summary>
        /// Supplies the active link's stored records, the base and target models and the
        /// synchronization mode.
        /// </summary>
        private ModelSynchronizer SynchronizerRef;

        internal CmpComparer(ModelSynchronizer synch)
        {
            LevelPairList = new List<CmpItemPair>();
            OpeningPairList = new List<CmpItemPair>();
            ElemPairList = new List<CmpItemPair>();
            GroupPairList = new List<CmpItemPair>();
            FilteredList = new List<int>();
            CompareInfo = new CmpInfo();
            SynchronizerRef = synch;

            // The list starts with one standard filter, which UpdateStdFilter and
            // GetStdFilterStateList look for.
            FilterList = new List<CmpDisplayFilter>();
            CmpDisplayFilterStd DispFilter = new CmpDisplayFilterStd();
            FilterList.Add(DispFilter);
            
        }

        /// <summary>
        /// Runs every element pair through every filter and records its index once per accepting
        /// filter, so a pair accepted by two filters is yielded twice by the enumerator. Always
        /// returns true.
        /// </summary>
        internal bool Filter()
        {
            FilteredList.Clear();
            for(int k=0; k<ElemPairList.Count; k++)
            {
                foreach(CmpDisplayFilter DispFilter in FilterList)
                {
                    if (DispFilter.Accept(ElemPairList[k])==true)
                    {
                        FilteredList.Add(k);
                    }
                }
            }
            
            return true;
        }

        /// <summary>
        /// Compares levels, openings and elements pair by pair; groups are not compared but take a
        /// direction straight from the synchronizer's mode. Always returns true.
        /// </summary>
        internal bool Compare()
        {
            InitializeComparison();
            foreach(CmpItemPair pair in LevelPairList)
            {
                pair.Compare(CompareInfo);
            }
            foreach (CmpItemPair pair in OpeningPairList)
            {
                pair.Compare(CompareInfo);
            }
            foreach (CmpItemPair pair in ElemPairList)
            {
                pair.Compare(CompareInfo);
            }
            foreach (CmpItemPair pair in GroupPairList)
            {
                // Send-to gives every group pair SynchRight and any other mode gives SynchLeft.
                // Since PreCompareGroups leaves one side of each group pair null, the groups of
                // one model end up replacing those of the other.
                if (SynchronizerRef.SynMode == EnumSynchronizationMode.eSendTo)
                    pair.State = EnumChangeState.eChStSynchRight;
                else
                    pair.State = EnumChangeState.eChStSynchLeft;
            }
            return true;
        }

        /// <summary>
        /// The four pair lists must be rebuilt before Compare, which only walks the lists as they
        /// stand.
        /// </summary>
        internal bool CompareModels()
        {
            PreCompareLevels();
            PreCompareOpenings();
            PreCompareElements();
            PreCompareGroups();

            return this.Compare();
        }

        /// <summary>
        /// Builds LevelPairList in three passes: linked pairs from the stored records, then base
        /// levels not yet paired, then target levels not yet paired.
        /// </summary>
        private bool PreCompareLevels()
        {
            ReferenceModel.ModelLevelIterator iter1 = null;
            ReferenceModel.ModelLevelIterator iter2 = null;

            LevelPairList.Clear();

            // A record becomes a pair only if both of its ids still resolve in their models;
            // otherwise it is dropped and its surviving side is picked up below as unpaired. For
            // example, a record (A, B) whose level B was deleted from the target yields no pair,
            // and the base pass then adds (A, null).
            foreach(SynchronizationArrayRecord synRec in SynchronizerRef.ActiveLink.SynArray.Levels)
            {
                iter1 = SynchronizerRef.BaseRefModel.FindLevel(synRec.UniqueId1);
                iter2 = SynchronizerRef.TargetRefModel.FindLevel(synRec.UniqueId2);
                if ((iter1 != null) && (iter2 != null))
                    LevelPairList.Add(new CmpItemPair(iter1.Current,iter2.Current));
            }

            // The iterator signals its end by a null Current; MoveNext advances it.
            iter1 = SynchronizerRef.BaseRefModel.GetLevelIterator();
            while(iter1.Current != null)
            {
                // Each lookup scans the whole list, so these passes grow with the number of items
                // times the number of pairs.
                PredicateCommon Pred = new PredicateCommon(LevelPairList,
                    iter1.Current.GetUniqueId());
                bool bexists = Pred.Id1Exists();
                // Only base sides are checked, so a base level already in a linked pair is not
                // added a second time.
                if(bexists==false)
                    LevelPairList.Add(new CmpItemPair(iter1.Current,null));
                iter1.MoveNext();
            }
            // Target levels are checked against target sides only; the base-only pairs just added
            // have a null target side and never match.
            iter2 = SynchronizerRef.TargetRefModel.GetLevelIterator();
            while (iter2.Current != null)
            {
                PredicateCommon Pred = new PredicateCommon(LevelPairList,
                    iter2.Current.GetUniqueId());
                bool bexists = Pred.Id2Exists();
                if (bexists == false)
                    LevelPairList.Add(new CmpItemPair(null, iter2.Current));
                iter2.MoveNext();
            }

            return true;
        }

        /// <summary>
        /// Builds OpeningPairList with the same three passes as PreCompareLevels.
        /// </summary>
        private bool PreCompareOpenings()
        {
            ReferenceModel.ModelOpeningIterator iter1 = null;
            ReferenceModel.ModelOpeningIterator iter2 = null;

            OpeningPairList.Clear();

            foreach(SynchronizationArrayRecord synRec in SynchronizerRef.ActiveLink.SynArray.Openings)
            {
                iter1 = SynchronizerRef.BaseRefModel.FindOpening(synRec.UniqueId1);
                iter2 = SynchronizerRef.TargetRefModel.FindOpening(synRec.UniqueId2);
                if(iter1!=null && iter2!=null)
                    OpeningPairList.Add(new CmpItemPair(iter1.Current,iter2.Current));
            }

            iter1 = SynchronizerRef.BaseRefModel.GetOpeningIterator();
            while(iter1.Current != null)
            {
                PredicateCommon Pred = new PredicateCommon(OpeningPairList,
                    iter1.Current.GetUniqueId());
                bool boexists = Pred.Id1Exists();
                if (boexists == false)
                    OpeningPairList.Add(new CmpItemPair(iter1.Current,null));
                iter1.MoveNext();
            }
            iter2 = SynchronizerRef.TargetRefModel.GetOpeningIterator();
            while (iter2.Current != null)
            {
                PredicateCommon Pred = new PredicateCommon(OpeningPairList,
                    iter2.Current.GetUniqueId());
                bool boexists = Pred.Id2Exists();
                if (boexists == false)
                    OpeningPairList.Add(new CmpItemPair(null, iter2.Current));
                iter2.MoveNext();
            }

            return true;
        }

        /// <summary>
        /// Builds ElemPairList with the same three passes, using the models' element lookups.
        /// </summary>
        private void PreCompareElements()
        {
            ReferenceModel.ModelElementIterator iter1 = null;
            ReferenceModel.ModelElementIterator iter2 = null;

            ElemPairList.Clear();

            foreach (SynchronizationArrayRecord synRec in SynchronizerRef.ActiveLink.SynArray.Elems)
            {
                iter1 = SynchronizerRef.BaseRefModel.Find(synRec.UniqueId1);
                iter2 = SynchronizerRef.TargetRefModel.Find(synRec.UniqueId2);
                if (iter1 != null && iter2 != null)
                    ElemPairList.Add(new CmpItemPair(iter1.Current,iter2.Current));
            }

            iter1 = SynchronizerRef.BaseRefModel.GetElementIterator();
            while (iter1.Current != null)
            {
                PredicateCommon Pred = new PredicateCommon(ElemPairList,
                    iter1.Current.GetUniqueId());
                bool boexists = Pred.Id1Exists();
                if (boexists == false)
                    ElemPairList.Add(new CmpItemPair(iter1.Current, null));
                iter1.MoveNext();
            }
            iter2 = SynchronizerRef.TargetRefModel.GetElementIterator();
            while (iter2.Current != null)
            {
                PredicateCommon Pred = new PredicateCommon(ElemPairList,
                    iter2.Current.GetUniqueId());
                bool boexists = Pred.Id2Exists();
                if (boexists == false)
                    ElemPairList.Add(new CmpItemPair(null, iter2.Current));
                iter2.MoveNext();
            }
        }


        /// <summary>
        /// Groups have no stored links: each base group is paired with null and each target group
        /// with null, so no group pair has both sides set after this pass.
        /// </summary>
        private bool PreCompareGroups()
        {
            ReferenceModel.ModelGroupIterator iter1 = null;
            ReferenceModel.ModelGroupIterator iter2 = null;

            GroupPairList.Clear();

            iter1 = SynchronizerRef.BaseRefModel.GetGroupIterator();
            while(iter1.Current != null)
            {
                GroupPairList.Add(new CmpItemPair(iter1.Current,null));
                iter1.MoveNext();
            }
            iter2 = SynchronizerRef.TargetRefModel.GetGroupIterator();
            while(iter2.Current != null)
            {
                GroupPairList.Add(new CmpItemPair(null,iter2.Current));
                iter2.MoveNext();
            }

            return true;
        }

        private void InitializeComparison()
        {

        }

        /// <summary>
        /// eUpdateFrom makes the base follow the target (SynchLeft); any other mode makes the
        /// target follow the base (SynchRight).
        /// </summary>
        internal void SetDefaultSynchMode(EnumSynchronizationMode mode)
        {
            EnumChangeState DefState = EnumChangeState.eChStSynchRight;
            if (mode == EnumSynchronizationMode.eUpdateFrom)
                DefState = EnumChangeState.eChStSynchLeft;

            // Only levels present in both models take the default. One-sided level pairs keep
            // their compared state, which SynchronizeLevels turns into a direction when it is
            // NotEqual.
            foreach(CmpItemPair pair in LevelPairList)
            {
                if (pair.ElemRef1 != null && pair.ElemRef2 != null)
                {
                    pair.State = DefState;
                }
            }
            // Every element pair, one-sided ones included, takes the default. The compared state
            // is saved in CompState first because SynchronizeElements copies data only when
            // CompState is NotEqual. For example, in send-to mode an element found only in the
            // target is (null, e2) with SynchRight and is erased from the target.
            foreach (CmpItemPair pair in ElemPairList)
            {
                pair.CompState = pair.State;
                pair.State = DefState;
            }
        }

        internal void ClearFilter()
        {

        }

        /// <summary>
        /// Acts on the first standard filter in FilterList only and leaves any other filters
        /// untouched; nothing happens if there is none.
        /// </summary>
        internal void UpdateStdFilter(EnumChangeState state, bool bOn)
        {
            foreach(CmpDisplayFilter DispFilter in FilterList)
            {
                CmpDisplayFilterStd stdFilt = DispFilter as CmpDisplayFilterStd;
                if (stdFilt != null)
                {
                    stdFilt.UpdateFilter(state, bOn);
                    break;
                }
            }
        }

        /// <summary>
        /// Returns the state list of the first standard filter, or a new empty list if FilterList
        /// holds none.
        /// </summary>
        internal List<EnumChangeState> GetStdFilterStateList()
        {
            foreach (CmpDisplayFilter DispFilter in FilterList)
            {
                CmpDisplayFilterStd stdFilt = DispFilter as CmpDisplayFilterStd;
                if (stdFilt != null)
                    return stdFilt.GetStdFilterStateList();
            }
            return new List<EnumChangeState>();
        }

        internal void RunSynchronization()
        {
        }

        /// <summary>
        /// Elements remap their levels and openings through LevelPairList and OpeningPairList, so
        /// those pairs must already point at their new counterparts. Groups remap their members
        /// through ElemPairList, so they must come after elements.
        /// </summary>
        internal void Synchronize()
        {
            SynchronizeLevels();
            SynchronizeOpenings();
            SynchronizeElements();
            SynchronizeGroups();
        }

        /// <summary>
        /// SynchRight makes the target match the base and SynchLeft makes the base match the
        /// target; any other state leaves the pair alone.
        /// </summary>
        private void SynchronizeLevels()
        {
            foreach (CmpItemPair pair in LevelPairList)
            {
                if (pair.ElemRef1 == null && pair.ElemRef2 == null) { continue; }
                // A NotEqual pair with one side missing is given the direction that creates the
                // missing side: (null, L2) becomes SynchLeft and clones L2 into the base, and (L1,
                // null) becomes SynchRight and clones L1 into the target. A NotEqual pair with
                // both sides present stays NotEqual and is skipped.
                if (pair.State == EnumChangeState.eChStNotEqual)
                {
                    // Reset state of entire Pair.
                    if (pair.ElemRef1 == null) pair.State = EnumChangeState.eChStSynchLeft;
                    else if (pair.ElemRef2 == null) pair.State = EnumChangeState.eChStSynchRight;
                }

                if (pair.State == EnumChangeState.eChStSynchRight)
                {
                    // With no base level, synchronizing to the right removes the target level.
                    if (pair.ElemRef1 == null)
                    {
                        pair.UpdateErase2();
                    }
                    else
                    {
                        // Clone adds a new level to the target, while Copy overwrites the existing
                        // one. Either way the returned reference replaces ElemRef2, so later
                        // element remapping finds the target level.
                        if (pair.ElemRef2 == null) pair.ElemRef2 = 
                            SynchronizerRef.TargetRefModel.CloneModelLevel(pair.ElemRef1);
                        else pair.ElemRef2 =
                            SynchronizerRef.TargetRefModel.CopyModelLevel(pair.ElemRef1,pair.ElemRef2);
                    }
                }
                else if (pair.State == EnumChangeState.eChStSynchLeft)
                {
                    // Mirror of the right-hand case: with no target level, the base level is
                    // erased.
                    if (pair.ElemRef2 == null)
                    {
                        pair.UpdateErase1();
                    }
                    else
                    {
                        if (pair.ElemRef1 == null) pair.ElemRef1 = 
                            SynchronizerRef.BaseRefModel.CloneModelLevel(pair.ElemRef2);
                        else pair.ElemRef1 =
                            SynchronizerRef.BaseRefModel.CopyModelLevel(pair.ElemRef2,pair.ElemRef1);
                    }
                }
            }
        }

        /// <summary>
        /// Same procedure as SynchronizeLevels, applied to opening pairs with the opening clone and
        /// copy calls.
        /// </summary>
        private void SynchronizeOpenings()
        {
            foreach (CmpItemPair pair in OpeningPairList)
            {
                if (pair.ElemRef1 == null && pair.ElemRef2 == null) { continue; }
                if (pair.State == EnumChangeState.eChStNotEqual)
                {
                    // Reset state of entire Pair.
                    if (pair.ElemRef1 == null) pair.State = EnumChangeState.eChStSynchLeft;
                    else if (pair.ElemRef2 == null) pair.State = EnumChangeState.eChStSynchRight;
                }

                // Process Opening Pairs
                if (pair.State == EnumChangeState.eChStSynchRight)
                {
                    if (pair.ElemRef1 == null)
                    {
                        pair.UpdateErase2();
                    }
                    else
                    {
                        if (pair.ElemRef2 == null) pair.ElemRef2 =
                            SynchronizerRef.TargetRefModel.CloneModelOpening(pair.ElemRef1);
                        else pair.ElemRef2 =
                            SynchronizerRef.TargetRefModel.CopyModelOpening(pair.ElemRef1,pair.ElemRef2);
                    }
                }
                else if (pair.State == EnumChangeState.eChStSynchLeft)
                {
                    if (pair.ElemRef2 == null)
                    {
                        pair.UpdateErase1();
                    }
                    else
                    {
                        if (pair.ElemRef1 == null) pair.ElemRef1 = 
                            SynchronizerRef.BaseRefModel.CloneModelOpening(pair.ElemRef2);
                        else pair.ElemRef1 =
                            SynchronizerRef.BaseRefModel.CopyModelOpening(pair.ElemRef2, pair.ElemRef1);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike levels and openings, one-sided NotEqual pairs are not redirected here; an element
        /// pair acts only on an explicit SynchRight or SynchLeft.
        /// </summary>
        private void SynchronizeElements()
        {
            foreach (CmpItemPair pair in ElemPairList)
            {
                if (pair.ElemRef1 == null && pair.ElemRef2 == null) { continue; }

                if (pair.State == EnumChangeState.eChStSynchRight)
                {
                    if (pair.ElemRef1 == null)
                    {
                        pair.UpdateErase2();
                    }
                    else
                    {
                        if (pair.ElemRef2 == null)
                        {
                            pair.ElemRef2 = SynchronizerRef.TargetRefModel.CloneModelElement(pair.ElemRef1);
                        }
                        else if (pair.CompState == EnumChangeState.eChStNotEqual)
                        {
                            pair.ElemRef2 = SynchronizerRef.TargetRefModel.
                                CopyModelElement(pair.ElemRef1, pair.ElemRef2,ref pair.DiffList);
                        }

                        // Runs even when nothing was copied, switching the target element's level
                        // and opening references to the target counterparts of the base element's
                        // ones.
                        ReplaceLevels(pair);
                        ReplaceOpenings(pair);
                    }
                }
                else if (pair.State == EnumChangeState.eChStSynchLeft)
                {
                    // Mirror of the right-hand case: with no target element, the base element is
                    // erased.
                    if (pair.ElemRef2 == null)
                    {
                        pair.UpdateErase1();
                    }
                    else
                    {
                        if (pair.ElemRef1 == null)
                        {
                            pair.ElemRef1 = SynchronizerRef.BaseRefModel.CloneModelElement(pair.ElemRef2);
                        }
                        else if (pair.CompState == EnumChangeState.eChStNotEqual)
                        {
                            pair.ElemRef1 = SynchronizerRef.BaseRefModel.
                                CopyModelElement(pair.ElemRef2,pair.ElemRef1,ref pair.DiffList);
                        }

                        // Same remapping in the other direction, onto the base element.
                        ReplaceLevels(pair);
                        ReplaceOpenings(pair);
                    }
                }
            }
        }

        /// <summary>
        /// Group pairs built by PreCompareGroups are one-sided, so each one is either erased or
        /// cloned into the other model. Member remapping follows the clone.
        /// </summary>
        private void SynchronizeGroups()
        {
            foreach (CmpItemPair pair in GroupPairList)
            {
                if (pair.ElemRef1 == null && pair.ElemRef2 == null) { continue; }

                if (pair.State == EnumChangeState.eChStSynchRight)
                {
                    if (pair.ElemRef1 == null)
                    {
                        pair.UpdateErase2();
                    }
                    else
                    {
                        if (pair.ElemRef2 == null)
                        {
                            pair.ElemRef2 = SynchronizerRef.TargetRefModel.CloneModelGroup(pair.ElemRef1);
                        }
                        // Rewires the members of the group on the side being written through
                        // ElemPairList.
                        ReplaceGroupElems(pair);
                    }
                }
                else if (pair.State == EnumChangeState.eChStSynchLeft)
                {
                    if (pair.ElemRef2 == null)
                    {
                        pair.UpdateErase1();
                    }
                    else
                    {
                        if (pair.ElemRef1 == null)
                        {
                            pair.ElemRef1 = SynchronizerRef.BaseRefModel.CloneModelGroup(pair.ElemRef2);
                        }
                        ReplaceGroupElems(pair);
                    }
                }
            }

        }

        /// <summary>
        /// Rewrites the level references held by the element on the receiving side. Data entries
        /// are matched by position, so remapping happens only when both elements list the same
        /// number of levels.
        /// </summary>
        private void ReplaceLevels(CmpItemPair pair)
        {
            List<REX.ModelSynch.Data.DataLevel> baseLevelData = pair.ElemRef1.GetLevelData();
            List<REX.ModelSynch.Data.DataLevel> targetLevelData = pair.ElemRef2.GetLevelData();

            if (baseLevelData.Count == targetLevelData.Count)
            {
                for (int k = 0; k < baseLevelData.Count; k++)
                {
                    // For SynchRight, entry k of the target element takes the target level paired
                    // with the base element's level k; SynchLeft does the reverse on the base
                    // element.
                    if (pair.State == EnumChangeState.eChStSynchRight)
                        ReplaceLevel(baseLevelData[k].LevelRef, targetLevelData[k], false);
                    else if (pair.State == EnumChangeState.eChStSynchLeft)
                        ReplaceLevel(targetLevelData[k].LevelRef, baseLevelData[k], true);
                }
            }
        }

        /// <summary>
        /// When the level has no counterpart, levelData is left unchanged and keeps its old
        /// reference.
        /// </summary>
        private void ReplaceLevel(REX.ModelSynch.Model.RefLevel level, REX.ModelSynch.Data.DataLevel levelData,
            bool bUpdateBaseModel)
        {
            REX.ModelSynch.Model.RefLevel refLevel = GetMappedLevel(level, bUpdateBaseModel);
            if (refLevel != null)
            {
                levelData.LevelRef = refLevel;
            }
        }

        /// <summary>
        /// Matches by reference identity against pair sides. False searches the base sides and
        /// returns the paired target level; true searches the target sides and returns the base
        /// level. The result is null when nothing matches or the counterpart is null or not a
        /// RefLevel.
        /// </summary>
        private REX.ModelSynch.Model.RefLevel GetMappedLevel(Object level, bool bUpdateBaseModel)
        {
            if (bUpdateBaseModel == false)
            {
                foreach (CmpItemPair pair in LevelPairList)
                {
                    if (pair.ElemRef1 == level)
                        return pair.ElemRef2 as REX.ModelSynch.Model.RefLevel;
                }
            }
            else
            {
                foreach (CmpItemPair pair in LevelPairList)
                {
                    if (pair.ElemRef2 == level)
                        return pair.ElemRef1 as REX.ModelSynch.Model.RefLevel;
                }
            }
            return null;
        }

        /// <summary>
        /// Same positional remapping as ReplaceLevels, for openings. It is also skipped when either
        /// element returns no opening list.
        /// </summary>
        private void ReplaceOpenings(CmpItemPair pair)
        {
            List<REX.ModelSynch.Data.DataOpening> baseOpeningsData = pair.ElemRef1.GetOpeningData();
            List<REX.ModelSynch.Data.DataOpening> targetOpeningsData = pair.ElemRef2.GetOpeningData();

            if (baseOpeningsData != null && targetOpeningsData != null)
            {
                if (baseOpeningsData.Count == targetOpeningsData.Count)
                {
                    for (int k = 0; k < baseOpeningsData.Count; k++)
                    {
                        if (pair.State == EnumChangeState.eChStSynchRight)
                            ReplaceOpening(baseOpeningsData[k].OpeningRef, targetOpeningsData[k]);
                        else if (pair.State == EnumChangeState.eChStSynchLeft)
                            ReplaceOpening(targetOpeningsData[k].OpeningRef, baseOpeningsData[k]);
                    }
                }
            }
        }

        private void ReplaceOpening(REX.ModelSynch.Model.RefOpening opening,
            REX.ModelSynch.Data.DataOpening openingData)
        {
            REX.ModelSynch.Model.RefOpening refOpening = GetMappedOpening(opening);
            if (refOpening != null)
                openingData.OpeningRef = refOpening;
        }

        /// <summary>
        /// There is no direction flag here: each pair is checked on its base side first, then its
        /// target side, and the first hit returns the opposite side.
        /// </summary>
        private REX.ModelSynch.Model.RefOpening GetMappedOpening(Object opening)
        {
            foreach (CmpItemPair pair in OpeningPairList)
            {
                if (pair.ElemRef1 == opening)
                    return pair.ElemRef2 as REX.ModelSynch.Model.RefOpening;
                if (pair.ElemRef2 == opening)
                    return pair.ElemRef1 as REX.ModelSynch.Model.RefOpening;
            }
            return null;
        }

        /// <summary>
        /// Walks the group on the side being written, the target group for SynchRight and the base
        /// group for SynchLeft, and replaces each member k with its counterpart from ElemPairList.
        /// </summary>
        private void ReplaceGroupElems(CmpItemPair pair)
        {
            if (pair.State == EnumChangeState.eChStSynchRight)
            {
                if (pair.ElemRef2 != null)
                {
                    REX.ModelSynch.Model.RefGroup group = pair.ElemRef2 as REX.ModelSynch.Model.RefGroup;
                    for (int k = 0; k < group.GroupSize(); k++)
                    {
                        // With false, the member is matched against base-side elements, so a
                        // target-group member is mapped only while it still refers to a base-model
                        // element. The result is its paired target element.
                        REX.ModelSynch.Model.RefElementBase refElem =
                            GetMappedGroupElem(group.GetElementFromGroup(k), false);
                        // When no pair matched, refElem is null at this point.
                        group.ReplaceElementInGroup(k, ref refElem);
                    }
                }
            }
            else if (pair.State == EnumChangeState.eChStSynchLeft)
            {
                if (pair.ElemRef1 != null)
                {
                    REX.ModelSynch.Model.RefGroup group = pair.ElemRef1 as REX.ModelSynch.Model.RefGroup;
                    for (int k = 0; k < group.GroupSize(); k++)
                    {
                        // With true, the member is matched against target-side elements, and the
                        // result is the paired base element.
                        REX.ModelSynch.Model.RefElementBase refElem =
                            GetMappedGroupElem(group.GetElementFromGroup(k),true);
                        group.ReplaceElementInGroup(k, ref refElem);
                    }
                }
            }
        }

        /// <summary>
        /// Maps one group member element through the element pairs. The flag picks the direction
        /// in the same way as GetMappedLevel.
        /// </summary>
        private REX.ModelSynch.Model.RefElementBase GetMappedGroupElem(Object element, bool bUpdateBaseModel)
        {
            if (bUpdateBaseModel == false)
            {
                foreach (CmpItemPair pair in ElemPairList)
                {
                    if (pair.ElemRef1 == element)
                        return pair.ElemRef2 as REX.ModelSynch.Model.RefElementBase;
                }
            }
            else
            {
                foreach (CmpItemPair pair in ElemPairList)
                {
                    if (pair.ElemRef2 == element)
                        return pair.ElemRef1 as REX.ModelSynch.Model.RefElementBase;
                }
            }
            return null;
        }

        /// <summary>
        /// The array is cleared and refilled with the links that exist after synchronization.
        /// Groups are not recorded, so only level, opening and element links survive to the next
        /// comparison.
        /// </summary>
        internal void GetSynchronizationResult(ref SynchronizationArray sarray)
        {
            // Levels and elements are written after their pair states are settled, so only pairs
            // whose written side still exists are recorded.
            sarray.Clear();
            GetSynchronizationLevelsArray(ref sarray);
            GetSynchronizationOpeningsArray(ref sarray);
            GetSynchronizationElemsArray(ref sarray);
        }

        private void GetSynchronizationOpeningsArray(ref SynchronizationArray sarray)
        {
            // Openings are linked as they stand, so that the next comparison pairs them again
            // instead of creating them once more.
            foreach (CmpItemPair pair in OpeningPairList)
            {
                if (pair.ElemRef1 != null && pair.ElemRef2 != null &&
                    pair.ElemRef1.GetUniqueId() != null && pair.ElemRef2.GetUniqueId() != null)
                    sarray.Openings.Add(new SynchronizationArrayRecord(pair.ElemRef1.GetUniqueId(), pair.ElemRef2.GetUniqueId()));
            }
        }

        /// <summary>
        /// Settles each directed level pair by checking the side that was written: Equal on
        /// success, ErrorLeft or ErrorRight on failure. A side whose creation failed is dropped, so
        /// the pair loses its link.
        /// </summary>
        private void GetSynchronizationLevelsArray(ref SynchronizationArray sarray)
        {
            foreach (CmpItemPair pair in LevelPairList)
            {
                if (pair.State == EnumChangeState.eChStSynchLeft)
                {
                    if (pair.ElemRef1.UpdateSucceded())
                    {
                        pair.State = EnumChangeState.eChStEqual;
                    }
                    else
                    {
                        if (pair.ElemRef1.CreationFailed) pair.ElemRef1 = null;
                        pair.State = EnumChangeState.eChStErrorLeft;
                    }
                }
                else if (pair.State == EnumChangeState.eChStSynchRight)
                {
                    if (pair.ElemRef2.UpdateSucceded())
                    {
                        pair.State = EnumChangeState.eChStEqual;
                    }
                    else
                    {
                        if (pair.ElemRef2.CreationFailed) pair.ElemRef2 = null;
                        pair.State = EnumChangeState.eChStErrorRight;
                    }
                }

                UniqueId Uid = null;
                UniqueId Uid2 = null;
                if (pair.ElemRef1 != null) Uid = pair.ElemRef1.GetUniqueId();
                if (pair.ElemRef2 != null) Uid2 = pair.ElemRef2.GetUniqueId();

                // Only pairs with ids on both sides are recorded. For example, a base level cloned
                // into the target whose creation failed becomes (L1, null), is not recorded, and
                // shows up as unpaired in the next comparison.
                if (Uid != null && Uid2 != null)
                    sarray.Levels.Add(new SynchronizationArrayRecord(Uid,Uid2));
            }
        }

        /// <summary>
        /// Settles and records element pairs exactly as GetSynchronizationLevelsArray does for
        /// level pairs.
        /// </summary>
        private void GetSynchronizationElemsArray(ref SynchronizationArray sarray)
        {
            foreach(CmpItemPair pair in ElemPairList)
            {
                if (pair.State == EnumChangeState.eChStSynchLeft)
                {
                    if (pair.ElemRef1.UpdateSucceded())
                    {
                        pair.State = EnumChangeState.eChStEqual;
                    }
                    else
                    {
                        if (pair.ElemRef1.CreationFailed) pair.ElemRef1 = null;
                        pair.State = EnumChangeState.eChStErrorLeft;
                    }
                }
                else if (pair.State == EnumChangeState.eChStSynchRight)
                {
                    if (pair.ElemRef2.UpdateSucceded())
                    {
                        pair.State = EnumChangeState.eChStEqual;
                    }
                    else
                    {
                        if (pair.ElemRef2.CreationFailed) pair.ElemRef2 = null;
                        pair.State = EnumChangeState.eChStErrorRight;
                    }
                }

                UniqueId Uid = null;
                UniqueId Uid2 = null;
                if (pair.ElemRef1 != null) Uid = pair.ElemRef1.GetUniqueId();
                if (pair.ElemRef2 != null) Uid2 = pair.ElemRef2.GetUniqueId();

                if(Uid!=null && Uid2!=null)
                    sarray.Elems.Add(new SynchronizationArrayRecord(Uid,Uid2));
            }
        }

        /// <summary>
        /// Tests a fixed id against one side of each pair in a list; the pre-compare passes use it
        /// to skip items that are already paired.
        /// </summary>
        private class PredicateCommon
        {
            private UniqueId PredUid;
            private List<CmpItemPair> Pairs;

            internal PredicateCommon(List<CmpItemPair> pairs, UniqueId uid)
            {
                PredUid = uid;
                Pairs = pairs;
            }

            internal bool Id1Exists()
            {
                return Pairs.Exists(new Predicate<CmpItemPair>(Id1MatchPred));
            }

            internal bool Id2Exists()
            {
                return Pairs.Exists(new Predicate<CmpItemPair>(Id2MatchPred));
            }

            /// <summary>
            /// False when the base side or its id is null, so one-sided pairs never match on their
            /// missing side. Ids are compared with IsEqual, not by reference.
            /// </summary>
            private bool Id1MatchPred(CmpItemPair pair)
            {
                if (pair.ElemRef1 != null)
                {
                    if (pair.ElemRef1.GetUniqueId() != null)
                    {
                        if (pair.ElemRef1.GetUniqueId().IsEqual(PredUid))
                            return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Same test as Id1MatchPred, made against the target side.
            /// </summary>
            private bool Id2MatchPred(CmpItemPair pair)
            {
                if (pair.ElemRef2 != null)
                {
                    if (pair.ElemRef2.GetUniqueId() != null)
                    {
                        if (pair.ElemRef2.GetUniqueId().IsEqual(PredUid))
                            return true;
                    }
                }
                return false;
            }
        }



        /// <summary>
        /// implementation of IEnumerable<CmpItemPair> iterator
        /// </summary>
        public IEnumerator<CmpItemPair> GetEnumerator()
        {
            // Yields only filtered element pairs. It skips indices beyond the current list, which
            // can occur when ElemPairList was rebuilt without a new Filter call.
            foreach (int index in FilteredList)
            {
                if (index >= ElemPairList.Count)
                    continue;
                yield return ElemPairList[index];
            }
        }

        /// <summary>
        /// implementation of IEnumerable iterator
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // Same filtered walk as the generic enumerator, for non-generic callers.
            foreach (int index in FilteredList)
            {
                if (index >= ElemPairList.Count)
                    continue;
                yield return ElemPairList[index];
            }
        }
    }
}
