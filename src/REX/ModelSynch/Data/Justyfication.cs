using System;
using System.Runtime.Serialization;


namespace REX.ModelSynch.Data
{
    /// <summary>
    /// Justification setting made of a type code and a numeric value.
    /// </summary>
    [Serializable()]
    public class Justyfication : ISerializable
    {
        public int justType;
        public double dJust;

        /// <summary>
        /// The enums give the meaning of the codes, but justType itself is a plain int.
        /// </summary>
        public enum eBeamHoriz
        {
            eCenter = 0,
            eSide1 = 1,
            eSide2 = 2
        };
        public enum eBeamVert
        {
            eTop = 0,
            eCenter = 1,
            eBottom = 2,
            eOther = 3
        };

        /// <summary>
        /// Construct an empty Justyification object
        /// </summary>
        public Justyfication()
        {
        }


        /// <summary>
        /// Construct an empty Justyification object from serialized data
        /// </summary>
        /// <param name="info">Serialization info context</param>
        /// <param name="ctx">Serialization context</param>
        protected Justyfication(SerializationInfo info, StreamingContext ctx)
        {
            // Keys "Just.ver", "type" and "just" must match those written by GetObjectData.
            int version = (int)info.GetValue("Just.ver", typeof(int));
            this.justType = (int)info.GetValue("type", typeof(int));
            this.dJust = (double)info.GetValue("just", typeof(double));
        }


        private static int CurrentVersion = 1;
 
        /// <summary>
        /// Dump data to a serialized form
        /// </summary>
        /// <param name="info">Serialization info context</param>
        /// <param name="ctx">Serialization context</param>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext ctx)
        {
            info.AddValue("Just.ver", CurrentVersion);
            info.AddValue("type", this.justType);
            info.AddValue("just", this.dJust);
        }


        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="src">Source instance</param>
        internal Justyfication(Justyfication src)
        {
            this.justType = src.justType;
            this.dJust = src.dJust;
        }
    }
}
