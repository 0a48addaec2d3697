using System;
using System.Runtime.Serialization;


namespace REX.ModelSynch.Data
{
    /// <summary>
    /// This class synchronizes level elevation values
    /// </summary>
    [Serializable()]
    public class DataLevelElevation : IElementAttribute, ISerializable
    {
        /// <summary>
        /// Elevation is compared exactly with no tolerance, although ToText shows only two
        /// decimals. So 3.001 and 3.0 display as "3.00" but compare as different.
        /// </summary>
        public double m_elevation;
     
        
        /// <summary>
        /// Construct a default level elevation
        /// </summary>
        public DataLevelElevation() 
        {
            m_elevation = 0d;
        }


        /// <summary>
        /// Construct a level elevation from serialized data
        /// </summary>
        /// <param name="info">Serialization info context</param>
        /// <param name="ctx">Serialization context</param>
        protected DataLevelElevation(SerializationInfo info, StreamingContext ctx)
        {
            // Keys "DLevelElev.ver" and "elv" must match those written by GetObjectData.
            int version = (int)info.GetValue("DLevelElev.ver", typeof(int));

            m_elevation = (double)info.GetValue("elv", typeof(double));
        }


        private static int CurrentVersion = 1;
 
        /// <summary>
        /// Dump level elevation to a serialized form
        /// </summary>
        /// <param name="info">Serialization info context</param>
        /// <param name="ctx">Serialization context</param>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext ctx)
        {
            info.AddValue("DLevelElev.ver", CurrentVersion);
            info.AddValue("elv", m_elevation);
        }


        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="src">Source level elevation</param>
        internal DataLevelElevation(DataLevelElevation src)
        {
            m_elevation = src.m_elevation;
        }


        /// <summary>
        /// Text represantation of level elevation
        /// </summary>
        /// <returns>Textual form of elevation</returns>
        public virtual string ToText()
        {
            // Fixed two decimals in the current culture. For example, 12.345 is shown as "12.35".
            return string.Format("{0:f2}", m_elevation);
        }


        /// <summary>
        /// Compare level data with expected one
        /// </summary>
        /// <param name="other">Level data to compare </param>
        /// <returns>Result of comparison</returns>
        public EnumCompareResult Compare(DataLevelElevation other)
        {
            if (m_elevation == other.m_elevation)
                return EnumCompareResult.eCmpResEqual;
            else
                return EnumCompareResult.eCmpResDifferent;
        }
    }
}
