/*
 * Models a wall as a host element placed on a location curve between a base level and a top
 * constraint that is either a level or another parameter, with height, location line, wall type,
 * analytical model and orientation. It saves and restores each field under its own key after the
 * host data, and MakeClone rebuilds each member through its copy constructor. Compare sorts
 * differences into levels, location and geometry, and GetLevelData reports only the levels the
 * wall is tied to.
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
    public class RefWall : RefHostElement
    {
        private static int CurrentVersion = 1;

        /// <summary>
        /// These start null and the public constructor fills each one, so Compare and GetLevelData
        /// depend on objects made by that constructor, by a copy or from stored data that holds
        /// them.
        /// </summary>
        public DataLevel baseConstraint = null;
        public DataParameter topConstraint = null;
        public double unconnectedHeight = 0;
        public DataLocationCurve location = null;
        public int locationLine = 0;
        public DataWallType wallType = null;
        public DataAnalyticalModelWall analyticalModel = null;
        public REXxyz orientation = null;

        public RefWall(): base() {
            this.baseConstraint = new DataLevel();
            this.topConstraint = new DataParameter();
            this.location = new DataLocationCurve();
            this.wallType = new DataWallType();
            this.analyticalModel = new DataAnalyticalModelWall();
            this.orientation = new REXxyz();
        }

        // The constructor for deserialization
        protected RefWall(SerializationInfo info, StreamingContext ctx)
            : base(info, ctx)
        {
            int version = (int)info.GetValue("Wall.ver", typeof(int));
            this.locationLine = (int)info.GetValue("locationLine", typeof(int));
            this.baseConstraint = (DataLevel)info.GetValue("baseConstraint", typeof(DataLevel));
            this.topConstraint = (DataParameter)info.GetValue("topConstraint", typeof(DataParameter));
            this.unconnectedHeight = (double)info.GetValue("unconnectedHeight", typeof(double));
            this.location = (DataLocationCurve)info.GetValue("location", typeof(DataLocationCurve));
            this.wallType = (DataWallType)info.GetValue("wallType", typeof(DataWallType));
            this.analyticalModel = (DataAnalyticalModelWall)info.GetValue("analytical", typeof(DataAnalyticalModelWall));
            this.orientation = (REXxyz)info.GetValue("orientation", typeof(REXxyz));
        }

        // The method to serialize the ObjBase - only GetObjectData
        public override void GetObjectData(SerializationInfo info, StreamingContext ctx)
        {
            // must call this from derived classes
            base.GetObjectData(info, ctx);

            info.AddValue("Wall.ver", RefWall.CurrentVersion);
            info.AddValue("locationLine", this.locationLine);
            info.AddValue("baseConstraint", this.baseConstraint);
            info.AddValue("topConstraint", this.topConstraint);
            info.AddValue("unconnectedHeight", this.unconnectedHeight);
            info.AddValue("location", this.location);
            info.AddValue("wallType", this.wallType);
            info.AddValue("analytical", this.analyticalModel);
            info.AddValue("orientation", this.orientation);
        }

        public override ModelElementBase MakeClone() {
            RefWall obj = new RefWall(this);
            return obj;
        }

        internal RefWall(RefWall src) : base(src) {
            // Each member gets a new object, while base(src) gives a new openings list that shares
            // its DataOpening entries.
            this.baseConstraint = new DataLevel(src.baseConstraint);
            this.topConstraint = new DataParameter(src.topConstraint);
            this.location = new DataLocationCurve(src.location);
            this.wallType = new DataWallType(src.wallType);
            this.analyticalModel = new DataAnalyticalModelWall(src.analyticalModel);
            this.orientation = new REXxyz(src.orientation);
            this.locationLine = src.locationLine;
            this.unconnectedHeight = src.unconnectedHeight;
        }

        public override EnumCompareResult Compare(ModelElementBase other, ref List<EnumDiff> DiffList)
        {
            RefWall PO = other as RefWall;
            if (PO == null) return EnumCompareResult.eCmpResDifferent;

            // Keeps whatever RefElement's compare added; each category below is added at most once
            // per call.
            base.Compare(PO, ref DiffList);
            if (this.baseConstraint.Compare(PO.baseConstraint) == EnumCompareResult.eCmpResDifferent ||
                this.topConstraint.Compare(PO.topConstraint) == EnumCompareResult.eCmpResDifferent)
                DiffList.Add(EnumDiff.eDiffLevels);
            if (this.location.Compare(PO.location) == EnumCompareResult.eCmpResDifferent)
                DiffList.Add(EnumDiff.eDiffLocation);
            // For example, two walls equal except for unconnectedHeight 3.0 against 3.5 get only
            // eDiffGeometry here, and Compare returns eCmpResDifferent; orientation is not part of
            // any test.
            if (this.wallType.Compare(PO.wallType) == EnumCompareResult.eCmpResDifferent ||
                this.analyticalModel.Compare(PO.analyticalModel) == EnumCompareResult.eCmpResDifferent ||
                this.locationLine != PO.locationLine ||
                this.unconnectedHeight != PO.unconnectedHeight)
                DiffList.Add(EnumDiff.eDiffGeometry);

            return (DiffList.Count == 0 ? EnumCompareResult.eCmpResEqual : EnumCompareResult.eCmpResDifferent);
        }

        public override List<DataLevel> GetLevelData()
        {
            List<DataLevel> res = new List<DataLevel>();
            res.Add(this.baseConstraint);
            // A top set by a non-level parameter is not a level, so such a wall returns only its
            // base level, one entry instead of two.
            if (this.topConstraint.type == ParamType.LEVEL)
                res.Add(this.topConstraint.Level);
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
