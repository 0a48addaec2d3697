/*
 * Models a floor as a host element with a base level, floor type, analytical model, vertical
 * projection, optional slope arrow and structural usage. It saves each field under its own key
 * after the host and element data, rebuilds them in the deserialization constructor, and clones
 * through a copy constructor. Comparison is left entirely to the base class, and the only level
 * the floor reports is its base level.
 */
using System;
using System.Collections.Generic;

using System.Runtime.Serialization;
using REX.ModelSynch.Data;
using REX.ModelSynch.Resources.Strings;
using REX.Common.Geometry;

using REX.ModelSynch;

namespace REX.ModelSynch.Model
{
    [Serializable]
    public class RefFloor : RefHostElement
    {
        /// <summary>
        /// Saved under "Floor.ver" next to the version entries the base classes write for
        /// themselves.
        /// </summary>
        private static int CurrentVersion = 1;

        public enum StructuralUsage
        {
            eSlab,
            eSlabFoundation,
            eSlabOnGrade
        }

        public DataLevel baseLevel;
        public DataFloorType floorType = new DataFloorType();
        public DataAnalyticalModelFloor analyticalModel;
        public DataParameter vertProjection;
        /// <summary>
        /// Null means a flat floor: the default constructor leaves it unset and IsSlope tests
        /// exactly this.
        /// </summary>
        public DataSlopeArrow slopeArrow;
        public StructuralUsage structuralUsage = StructuralUsage.eSlab;

        public RefFloor(): base() {
            this.baseLevel = new DataLevel();
            this.analyticalModel = new DataAnalyticalModelFloor();
            this.vertProjection = new DataParameter();
        }

        // The constructor for deserialization
        protected RefFloor(SerializationInfo info, StreamingContext ctx)
            : base(info, ctx)
        {
            // Values are looked up by key, so the read order need not match the write order, but
            // every key read below must exist in the stored data or GetValue throws.
            int version = (int)info.GetValue("Floor.ver", typeof(int));
            this.baseLevel = (DataLevel)info.GetValue("baselevel", typeof(DataLevel));
            this.analyticalModel = (DataAnalyticalModelFloor)info.GetValue("analytical", typeof(DataAnalyticalModelFloor));
            this.floorType = (DataFloorType)info.GetValue("floortype", typeof(DataFloorType));
            this.vertProjection = (DataParameter)info.GetValue("vertProj", typeof(DataParameter));
            this.slopeArrow = (DataSlopeArrow)info.GetValue("slopeArr", typeof(DataSlopeArrow));
            this.structuralUsage = (StructuralUsage)info.GetValue("structuralUsage", typeof(StructuralUsage));
        }

        // The method to serialize the ObjBase - only GetObjectData
        public override void GetObjectData(SerializationInfo info, StreamingContext ctx)
        {
            // must call this from derived classes
            base.GetObjectData(info, ctx);

            info.AddValue("Floor.ver", RefFloor.CurrentVersion);
            info.AddValue("baselevel", this.baseLevel);
            info.AddValue("analytical", this.analyticalModel);
            info.AddValue("floortype", this.floorType);
            info.AddValue("vertProj", this.vertProjection);
            info.AddValue("slopeArr", this.slopeArrow);
            info.AddValue("structuralUsage", this.structuralUsage);
        }

        public override ModelElementBase MakeClone() {
            RefFloor obj = new RefFloor(this);
            return obj;
        }

        // make a complete copy of the RefFloor object
        // will not make a deep copy
        internal RefFloor(RefFloor src) : base(src) {
            this.baseLevel = new DataLevel(src.baseLevel);
            this.analyticalModel = new DataAnalyticalModelFloor(src.analyticalModel);
            this.floorType = new DataFloorType(src.floorType);
            this.vertProjection = new DataParameter(src.vertProjection);
            if (src.slopeArrow != null)
                this.slopeArrow = new DataSlopeArrow(src.slopeArrow);
            else
                this.slopeArrow = null;
            this.structuralUsage = src.structuralUsage;
        }

        // differnces must not be identified for FloorType or Structural Usage

        public override EnumCompareResult Compare(ModelElementBase other, ref List<EnumDiff> DiffList)
        {
            // Any other type, including null, ends the compare at once without touching DiffList.
            RefFloor PO = other as RefFloor;
            if (PO == null) return EnumCompareResult.eCmpResDifferent;

            base.Compare(PO, ref DiffList);

            // The count includes entries the caller already placed in DiffList, so pass an empty
            // list to get this floor's own result.
            return (DiffList.Count == 0 ? EnumCompareResult.eCmpResEqual : EnumCompareResult.eCmpResDifferent);
        }

        public void SetType(ref DataFloorType ft)
        {
            // Compare ignores the floor type, so changing it here does not alter the compare
            // result.
            this.floorType = ft;
        }

        public Boolean IsSlope() {
            if (this.slopeArrow == null)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Returns a new one-entry list with baseLevel, the only level a floor reports.
        /// </summary>
        public override List<DataLevel> GetLevelData()
        {
            List<DataLevel> res = new List<DataLevel>();
            res.Add(this.baseLevel);
            return res;
        }

        public override string ToText()
        {
            // Always returns an empty string.
            string txt = "";
            return txt;
        }

    }
}
