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
        private int CurrentVersion = 1;
        
        public Boolean IsRectangle = false;
        public Boolean IsAttachedToHost = false;
        public DataCurveArray curveArray = new DataCurveArray();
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
            // Builds the opening state from the stream only; field initializers do not run during
            // this deserialization path.
            String s = this.GetType().Name;

            int version = (int)info.GetValue("Opening.ver", typeof(int));
            this.IsRectangle = (Boolean)info.GetValue("IsRect", typeof(Boolean));
            this.IsAttachedToHost = (Boolean)info.GetValue("IsHost", typeof(Boolean));
            this.curveArray = (DataCurveArray)info.GetValue("CurveArr", typeof(DataCurveArray));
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
        /// Does not chain to the RefElement copy constructor, and it shares the curve array,
        /// rectangle and levels with the source instead of copying them.
        /// </summary>
        private RefOpening(RefOpening src) {
            this.IsRectangle = src.IsRectangle;
            this.IsAttachedToHost = src.IsAttachedToHost;
            this.curveArray = src.curveArray;
            this.rectangle = src.rectangle;
            this.BaseConstraint = src.BaseConstraint;
            this.TopConstraint = src.TopConstraint;
            this.UnconnectedHeight = src.UnconnectedHeight;
        }

        public override ModelElementBase MakeClone()
        {
            RefOpening obj = new RefOpening(this);
            return obj;
        }

        /// <summary>
        /// Only base element data is compared; curves, rectangle, levels and height never produce a
        /// difference.
        /// </summary>
        public override EnumCompareResult Compare(ModelElementBase other, ref List<EnumDiff> DiffList) {
            RefOpening PO = other as RefOpening;
            // A non-opening becomes null here and is handed to the base Compare without the null
            // check the wall and floor do.
            base.Compare(PO, ref DiffList);
            return (DiffList.Count == 0 ? EnumCompareResult.eCmpResEqual : EnumCompareResult.eCmpResDifferent);
        }

    }
}
