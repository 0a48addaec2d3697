/*
 * Models an opening as either a rectangle given by two corner points or a curve array, with base
 * and top levels and an unconnected height. It saves and restores each of these under its own key
 * after RefElement's data, copies them member by member for MakeClone, and compares them grouped
 * into level and geometry differences.
 */
using System;
using System.Collections.Generic;

using System.Runtime.Serialization;
using REX.ModelSynch.Resources.Strings;
using REX.Common.Geometry;

using REX.ModelSynch;
using REX.ModelSynch.Data;

namespace REX.ModelSynch.Model
{
    [Serializable]
    public class RefOpening : REX.ModelSynch.Model.RefElement
    {
        /// <summary>
        /// Written under "Opening.ver"; unlike the version of the other elements it is an instance
        /// field, so it is held per object.
        /// </summary>
        private int CurrentVersion = 1;
        
        public Boolean IsRectangle = false;
        public Boolean IsAttachedToHost = false;
        public DataCurveArray curveArray = new DataCurveArray();
        /// <summary>
        /// Two corner points; the copy constructor and Compare index entries 0 and 1, so the array
        /// must hold at least two.
        /// </summary>
        public REXxyz[] rectangle = new REXxyz[] { new REXxyz(), new REXxyz() };
        public DataLevel BaseConstraint = new DataLevel();
        public DataLevel TopConstraint = new DataLevel();
        public double UnconnectedHeight = 0;

        public RefOpening() : base() {
        }

        // The constructor for deserialization
        protected RefOpening(SerializationInfo info, StreamingContext ctx)
            : base(info, ctx)
        {
            String s = this.GetType().Name;

            int version = (int)info.GetValue("Opening.ver", typeof(int));
            this.IsRectangle = (Boolean)info.GetValue("IsRect", typeof(Boolean));
            this.IsAttachedToHost = (Boolean)info.GetValue("IsHost", typeof(Boolean));
            this.curveArray = (DataCurveArray)info.GetValue("CurveArr", typeof(DataCurveArray));
            // Taken as stored, so an array of another length is accepted here and only fails later
            // in Compare or MakeClone.
            this.rectangle = (REXxyz[])info.GetValue("Rectangle", typeof(REXxyz[]));
            this.BaseConstraint = (DataLevel)info.GetValue("BaseConstraint", typeof(DataLevel));
            this.TopConstraint = (DataLevel)info.GetValue("TopConstraint", typeof(DataLevel));
            this.UnconnectedHeight = (double)info.GetValue("UnconnectedHeight", typeof(double));
        }

        // The method to serialize the ObjBase - only GetObjectData
        public override void GetObjectData(SerializationInfo info, StreamingContext ctx)
        {
            // must call this from derived classes
            base.GetObjectData(info, ctx);

            info.AddValue("Opening.ver", this.CurrentVersion);
            info.AddValue("IsRect", this.IsRectangle);
            info.AddValue("IsHost", this.IsAttachedToHost);
            info.AddValue("CurveArr", this.curveArray);
            info.AddValue("Rectangle", this.rectangle);
            info.AddValue("BaseConstraint", this.BaseConstraint);
            info.AddValue("TopConstraint", this.TopConstraint);
            info.AddValue("UnconnectedHeight", this.UnconnectedHeight);
        }
        
        /// <summary>
        /// Chains to the RefElement copy constructor and copies the curves, rectangle and levels,
        /// so editing the clone leaves the source as it was.
        /// </summary>
        private RefOpening(RefOpening src) : base(src) {
            this.IsRectangle = src.IsRectangle;
            this.IsAttachedToHost = src.IsAttachedToHost;
            // The target curveArray starts empty from its field initializer and each source curve
            // is appended as a new SynArc or, for any other curve, a new SynLine; a curve of some
            // other SynCurve type fails the cast.
            foreach (SynCurve curve in src.curveArray.curveArray)
                this.curveArray.AddSegment(curve is SynArc ? (SynCurve)new SynArc((SynArc)curve) : new SynLine((SynLine)curve));
            this.rectangle = new REXxyz[] { new REXxyz(src.rectangle[0]), new REXxyz(src.rectangle[1]) };
            this.BaseConstraint = new DataLevel(src.BaseConstraint);
            this.TopConstraint = new DataLevel(src.TopConstraint);
            this.UnconnectedHeight = src.UnconnectedHeight;
        }

        public override ModelElementBase MakeClone()
        {
            RefOpening obj = new RefOpening(this);
            return obj;
        }

        /// <summary>
        /// Levels report eDiffLevels; the shape, curves (in plan), rectangle and height report
        /// eDiffGeometry.
        /// </summary>
        public override EnumCompareResult Compare(ModelElementBase other, ref List<EnumDiff> DiffList) {
            RefOpening PO = other as RefOpening;
            if (PO == null) return EnumCompareResult.eCmpResDifferent;
            // Entries added by RefElement's compare stay in DiffList and count toward the result.
            base.Compare(PO, ref DiffList);
            if (this.BaseConstraint.Compare(PO.BaseConstraint) == EnumCompareResult.eCmpResDifferent ||
                this.TopConstraint.Compare(PO.TopConstraint) == EnumCompareResult.eCmpResDifferent)
                DiffList.Add(EnumDiff.eDiffLevels);
            // Coordinates are compared exactly, so 2.0 against 2.0000001 in any x, y or z marks
            // the rectangle as different.
            bool sameRectangle = true;
            for (int i = 0; i < 2; i++)
                sameRectangle = sameRectangle && this.rectangle[i].x == PO.rectangle[i].x &&
                    this.rectangle[i].y == PO.rectangle[i].y && this.rectangle[i].z == PO.rectangle[i].z;
            // Geometry is added at most once per call however many of these tests differ, e.g. a
            // changed height and a changed rectangle still give one eDiffGeometry entry.
            if (this.IsRectangle != PO.IsRectangle || !sameRectangle ||
                !this.curveArray.IsEqualXYPlane(PO.curveArray) ||
                this.UnconnectedHeight != PO.UnconnectedHeight)
                DiffList.Add(EnumDiff.eDiffGeometry);
            // Equal only when DiffList is empty, which also needs it to be empty on entry.
            return (DiffList.Count == 0 ? EnumCompareResult.eCmpResEqual : EnumCompareResult.eCmpResDifferent);
        }

    }
}
