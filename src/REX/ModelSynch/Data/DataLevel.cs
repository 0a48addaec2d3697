using System;
using System.Runtime.Serialization;

using REX.ModelSynch.Model;


namespace REX.ModelSynch.Data
{
    /// <summary>
    /// This class holds Level data synchronization
    /// </summary>
    [Serializable()]
    public class DataLevel : IElementAttribute, ISerializable
    {
        /// <summary>
        /// Reference to RefLevel from ReferenceModel
        /// </summary>
        public RefLevel LevelRef = null;
        /// <summary>
        /// Offset is compared exactly together with the level reference. Both must match for two
        /// level data objects to count as equal.
        /// </summary>
        public double Offset = 0;
     
        
        /// <summary>
        /// Construct a default level data
        /// </summary>
        public DataLevel() 
        {
        }


        /// <summary>
        /// Construct a level data from serialized data
        /// </summary>
        /// <param name="info">Serialization info context</param>
        /// <param name="ctx">Serialization context</param>
        protected DataLevel(SerializationInfo info, StreamingContext ctx)
        {
            int version = (int)info.GetValue("DLevel.ver", typeof(int));

            // Keys "DLevel.ver", "lev" and "off" must match those written by GetObjectData, or
            // saved links will not load.
            LevelRef = (RefLevel)info.GetValue("lev", typeof(RefLevel));
            Offset = (double)info.GetValue("off", typeof(double));
        }


        private static int CurrentVersion = 1;
 
        /// <summary>
        /// Dump data in the class to a serialized form
        /// </summary>
        /// <param name="info">Serialization info context</param>
        /// <param name="ctx">Serialization context</param>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext ctx)
        {
            info.AddValue("DLevel.ver", CurrentVersion);
            info.AddValue("lev", LevelRef);
            info.AddValue("off", Offset);
        }


        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="src">Source level</param>
        internal DataLevel(DataLevel src)
        {
            // The level reference is shared with the source, not cloned. Both copies point at the
            // same RefLevel instance.
            LevelRef = src.LevelRef;
            Offset = src.Offset;
        }


        /// <summary>
        /// Text representation of level
        /// </summary>
        /// <returns>Level description</returns>
        public virtual string ToText()
        {
            if (LevelRef != null)
            {
                return LevelRef.LevelName;
            }
            // Returns an empty string when no level is assigned.
            return "";
        }


        /// <summary>
        /// Compare level with an expected ones
        /// </summary>
        /// <param name="other">Level to check</param>
        /// <returns>Comparison indication</returns>
        public EnumCompareResult Compare(DataLevel other)
        {
            // The levels are compared by reference, so two distinct RefLevel objects with the same
            // name still count as different. Offset uses exact double equality with no tolerance.
            if (LevelRef != other.LevelRef)
                return EnumCompareResult.eCmpResDifferent;
            if (Offset != other.Offset)
                return EnumCompareResult.eCmpResDifferent;

            return EnumCompareResult.eCmpResEqual;
        }
    }
}
