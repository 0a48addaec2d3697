/*
 * Holds two model elements, either of which may be null, for comparison and synchronization.
 * Compare sets State from the elements' own comparison and fills DiffList. The erase methods flag
 * one side for deletion, and GetLevelData reads the side picked by State.
 */
using System.Collections.Generic;
using REX.ModelSynch.Data;

namespace REX.ModelSynch
{
    internal class CmpItemPair
    {
        internal ModelElementBase ElemRef1 = null;
        internal ModelElementBase ElemRef2 = null;
        
        internal List<CmpSimpleChange> ChangesList;
        internal EnumChangeState       State;
        internal EnumChangeState       CompState;
        internal List<EnumDiff>        DiffList;

        public CmpItemPair(ModelElementBase elem1, ModelElementBase elem2)
        {
            ElemRef1 = elem1;
            ElemRef2 = elem2;
            // A pair counts as different until Compare runs.
            State = EnumChangeState.eChStNotEqual;
            ChangesList = new List<CmpSimpleChange>();
            DiffList = new List<EnumDiff>();
        }

        internal void Compare(CmpInfo cmpInfo)
        {
            // When both elements are missing, State is left as it was.
            if ((ElemRef1 == null) && (ElemRef2 == null))
                return;

            if ((ElemRef1 != null) && (ElemRef2 != null))
            {
                // Cleared first so the list holds only this comparison's differences.
                DiffList.Clear();
                State = (ElemRef1.Compare(ElemRef2, ref DiffList) == EnumCompareResult.eCmpResEqual) ? EnumChangeState.eChStEqual : EnumChangeState.eChStNotEqual;
            }
            else
            {
                // If only one side is present, the pair is never equal.
                State = EnumChangeState.eChStNotEqual;
            }

        }

        internal void UpdateErase1()
        {
            // ElemRef1 must be non-null here.
            ElemRef1.Mark4Delete = true;
        }

        internal void UpdateErase2()
        {
            ElemRef2.Mark4Delete = true;
        }
        
        internal List<DataLevel> GetLevelData()
        {
            // Synching left reads the second element's data, and synching right reads the first's;
            // any other state or a missing element gives null.
            if (State == EnumChangeState.eChStSynchLeft)
            {
                if (ElemRef2 != null)
                    return ElemRef2.GetLevelData();
            }
            else if (State == EnumChangeState.eChStSynchRight)
            {
                if (ElemRef1 != null)
                    return ElemRef1.GetLevelData();
            }
            return null;
        }
    }
}
