namespace REX.ModelSynch.Data
{
    using System;
    using REX.ModelSynch.Resources.Strings;
    using REX.ModelSynch.Model;


    /// <summary>
    /// opening data
    /// </summary>
    [Serializable]
    public class DataOpening : IElementAttribute, System.Runtime.Serialization.ISerializable
    {
        /// <summary>
        /// reference to opening in the Revit model
        /// </summary>
        public RefOpening OpeningRef = null;


        /// <summary>
        /// constructor
        /// </summary>
        public DataOpening() 
        {    
        }

        /// <summary>
        /// Constructor for serialization
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="ctx">Streaming context</param>
        protected DataOpening(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctx) 
        {
            // versioning
            int ver = (int)info.GetValue("DOpening.ver", typeof(int));

            // load all serialized items

            OpeningRef = (RefOpening)info.GetValue("opn", typeof(RefOpening));
        } // === ctor =====

        /// <summary>
        /// Serialization info provider
        /// </summary>
        /// <param name="info">Info</param>
        /// <param name="ctx">Context</param>
        public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctx)
        {
            // save version
            info.AddValue("DOpening.ver", CurrentVersion);
            
            // serialize 

            info.AddValue("opn", OpeningRef);
        } // ============


        /// <summary>
        /// copy constructor
        /// </summary>
        internal DataOpening(DataOpening src)
        {
             // The copy shares the same RefOpening object as the source; both copies then point to
             // one opening.
             OpeningRef = src.OpeningRef;
        } // ===========

        /// <summary>
        ///  to get opening data sumarization (as string)
        /// </summary>
        /// <returns></returns>
        public virtual string ToText()
        {
            // This always returns an empty string, with or without an opening reference.
            if (OpeningRef != null)
            {
                RefOpening opn = OpeningRef;

            } // if opening

            return "";
        } // =============================

        /// <summary>
        /// compare 2 opening data
        /// </summary>     
        public EnumCompareResult Compare(DataOpening other)
        {
            // compare references
            if (OpeningRef != other.OpeningRef) return EnumCompareResult.eCmpResDifferent;

            // Openings are equal only when both point to the same RefOpening reference, or both
            // have none. Calling with a null other throws.
            return EnumCompareResult.eCmpResEqual;
        } // ===============================

        /// <summary>
        /// CurrentVersion of this class
        /// </summary>
        static int CurrentVersion = 1; // 1=first
    } // end of class


    /// <summary>
    /// synchronized geometry data (pair) for Revit element and asi formwork
    /// </summary>
    [Serializable]
    public class SynGeometry : System.Runtime.Serialization.ISerializable
    {

        /// <summary>
        /// constructor
        /// </summary>
        public SynGeometry()
        {
        }

        /// <summary>
        /// Constructor for serialization
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="ctx">Streaming context</param>
        protected SynGeometry(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctx)
        {
            // versioning
            int ver = (int)info.GetValue("SGeom.ver", typeof(int));
        } // === ctor =====

        /// <summary>
        /// Serialization info provider
        /// </summary>
        /// <param name="info">Info</param>
        /// <param name="ctx">Context</param>
        public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctx)
        {
            // save version
            info.AddValue("SGeom.ver", CurrentVersion);
        } // ==========

        /// <summary>
        /// copy constructor
        /// </summary>
        internal SynGeometry(SynGeometry src)
        {          
        } // ========

        /// <summary>
        /// CurrentVersion of this class
        /// </summary>
        static int CurrentVersion = 1; // 1=first
    } // end of class


} // end of namespace
