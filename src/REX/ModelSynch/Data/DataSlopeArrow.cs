/*
 * Stores an arrow as a start point and an end point, and serializes them under versioned keys. The
 * copy constructor builds new REXxyz objects from the source points, so a copy does not hold the
 * source's point objects.
 */
using System;
using REX.Common.Geometry;
namespace REX.ModelSynch.Data
{
    [Serializable()]
    public class DataSlopeArrow:System.Runtime.Serialization.ISerializable
    {
        public REXxyz startPoint;
        public REXxyz endPoint;

        public DataSlopeArrow()
        {
            startPoint = new REXxyz();
            endPoint = new REXxyz();
        }
        #region ISerializable Members

        /// <summary>
        /// These keys must match the ones written by GetObjectData, or GetValue throws.
        /// </summary>
        protected DataSlopeArrow(System.Runtime.Serialization.SerializationInfo info, 
            System.Runtime.Serialization.StreamingContext    ctx)
        {
            int ver = (int)info.GetValue("DSlopeArrow.ver", typeof(int));
            this.startPoint = (REXxyz)info.GetValue("startPt",  typeof(REXxyz));
            this.endPoint   = (REXxyz)info.GetValue("endPt", typeof(REXxyz));
        }

        static int CurrentVersion = 1;

        public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, 
            System.Runtime.Serialization.StreamingContext ctx)
        {
            info.AddValue("DSlopeArrow.ver", CurrentVersion);

            info.AddValue("startPt", startPoint, typeof(REXxyz));
            info.AddValue("endPt", endPoint, typeof(REXxyz));

        }
        #endregion
        internal DataSlopeArrow(DataSlopeArrow src)
        {
            startPoint = new REXxyz(src.startPoint);
            endPoint = new REXxyz(src.endPoint);

        }
    }
}
