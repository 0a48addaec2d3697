/*
 * Floor-type data that adds a foundation flag to the base host attributes. It is saved and
 * restored through binary serialization under a version key and copied through a copy constructor.
 * It is compared by checking the base attributes first and the flag second.
 */
using System;

using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using System.Windows.Forms;

namespace REX.ModelSynch.Data
{
    [Serializable]
    public class DataFloorType : DataHostObjAttributes
    {
        /// <summary>
        /// Written under "DFloorType.ver" on every save, after the base data.
        /// </summary>
        private static int CurrentVersion = 1;

        public bool IsFundation = false;

        public DataFloorType() {}

        protected DataFloorType(SerializationInfo info, StreamingContext ctx)
            : base(info, ctx)
        {
            int ver = (int)info.GetValue("DFloorType.ver", typeof(int));
            IsFundation = (bool)info.GetValue("IsFundation", typeof(bool));
        }
        public override void GetObjectData(SerializationInfo info, StreamingContext ctx)
        {
            base.GetObjectData(info, ctx);
            // These keys must match the ones the serialization constructor reads, or loading
            // fails.
            info.AddValue("DFloorType.ver", CurrentVersion);
            info.AddValue("IsFundation", IsFundation);
        }

        public DataFloorType(DataFloorType src)
            : base(src)
        {
            IsFundation = src.IsFundation;
        }

        /// <summary>
        /// The base attributes and the foundation flag decide the result, so a foundation and a
        /// plain floor type are different.
        /// </summary>
        public EnumCompareResult Compare(DataFloorType other)
        {
            // A base result of eCmpResNotCompared is not treated as different, so with equal flags
            // the result is then eCmpResEqual.
            if (base.Compare(other) == EnumCompareResult.eCmpResDifferent)
                return EnumCompareResult.eCmpResDifferent;
            if (IsFundation != other.IsFundation)
                return EnumCompareResult.eCmpResDifferent;
            return
                EnumCompareResult.eCmpResEqual;
        }
    }
}
