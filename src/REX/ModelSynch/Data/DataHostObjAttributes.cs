using System;
using System.Runtime.Serialization;


namespace REX.ModelSynch.Data
{
    /// <summary>
    /// Basic class for object hosting other objects
    /// </summary>
    [Serializable()]
    public abstract class DataHostObjAttributes : ISerializable
    {
        public string name = null;
        /// <summary>
        /// Every constructor except deserialization sets the layer array. After deserialization it
        /// holds whatever was stored under "layerArr".
        /// </summary>
        public DataLayerArr layerArr = new DataLayerArr();


        /// <summary>
        /// Construct default host object attributes
        /// </summary>
        public DataHostObjAttributes()
        {
            this.layerArr = new DataLayerArr();
        }


        /// <summary>
        /// Construct host object attributes from serialized data
        /// </summary>
        /// <param name="info">Serialization info context</param>
        /// <param name="ctx">Serialization context</param>
        protected DataHostObjAttributes(SerializationInfo info, StreamingContext ctx)
        {
            int version = (int)info.GetValue("DHostObjAttributes.ver", typeof(int));
            name = (string)info.GetValue("name", typeof(string));
            // Keys must match GetObjectData: "DHostObjAttributes.ver", "name" and "layerArr".
            layerArr = (DataLayerArr)info.GetValue("layerArr", typeof(DataLayerArr));
        }
 

        private static int CurrentVersion = 1;

        /// <summary>
        /// Dump data to a serialized form
        /// </summary>
        /// <param name="info">Serialization info context</param>
        /// <param name="ctx">Serialization context</param>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext ctx)
        {
            info.AddValue("DHostObjAttributes.ver", CurrentVersion);
            info.AddValue("name", name);
            info.AddValue("layerArr", layerArr);
        }


        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="src">Source instance</param>
        internal DataHostObjAttributes(DataHostObjAttributes src)
        {
            name = src.name;
            // The layer array is copied through its own copy constructor, while the name string is
            // shared.
            layerArr = new DataLayerArr(src.layerArr);
        }


        /// <summary>
        /// Compare two host object attributes
        /// </summary>
        /// <param name="other">Other host object attributes to compare with</param>
        /// <returns>Result of comparison</returns>
        public EnumCompareResult Compare(DataHostObjAttributes other)
        {
            // compare layers
            if (this.layerArr.Compare(other.layerArr) == EnumCompareResult.eCmpResDifferent)
                return EnumCompareResult.eCmpResDifferent;

            // The name is not compared, so two types that differ only in name count as equal.
            return EnumCompareResult.eCmpResEqual;
        }
    }


    /// <summary>
    /// Wall type data for synchronization
    /// </summary>
    [Serializable()]
    public class DataWallType : DataHostObjAttributes
    {
        /// <summary>
        /// Construct WallData object
        /// </summary>
        public DataWallType()
            : base()
        {
        }


        /// <summary>
        /// Construct WallData object from serialized data
        /// </summary>
        /// <param name="info">Serialization info context</param>
        /// <param name="ctx">Serialization context</param>
        protected DataWallType(SerializationInfo info, StreamingContext ctx)
            : base(info, ctx)
        {
            // Only the version key is read. DataWallType adds no fields beyond the host
            // attributes.
            int version = (int)info.GetValue("DWallType.ver", typeof(int));
        }


        private static int CurrentVersion = 1;

        /// <summary>
        /// Dump data to a serialized form
        /// </summary>
        /// <param name="info">Serialization info context</param>
        /// <param name="ctx">Serialization context</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext ctx)
        {
            base.GetObjectData(info, ctx);
            info.AddValue("DWallType.ver", CurrentVersion);
        }


        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="src">Source instance</param>
        internal DataWallType(DataWallType src)
            : base(src)
        {
        }


        /// <summary>
        /// Compare two wall types by their layers.
        /// </summary>
        /// <param name="other">Other wall</param>
        /// <returns>Result of comparison</returns>
        public EnumCompareResult Compare(DataWallType other)
        {
            // Wall types are equal exactly when their layers are equal.
            if (base.Compare(other) == EnumCompareResult.eCmpResDifferent)
                return EnumCompareResult.eCmpResDifferent;

            return EnumCompareResult.eCmpResEqual;
        }
    }

}
