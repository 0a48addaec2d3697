using REX.ModelSynch.Data;
using System;
using System.Collections.Generic;

namespace REX.ModelSynch.Model
{
    [Serializable()]
    public class RefLevel : RefElementBase
    {
        #region constants
        static int CurrentVersion = 1;
        #endregion
        public String LevelName;
        DataLevelElevation m_LevelElevation;

        /// <summary>
        /// Constructor
        /// </summary>
        public RefLevel()
        {
            m_LevelElevation = new DataLevelElevation();
            
        }
        #region ISerializable Members
        ///<summary>
        /// Do not use this funciton, this is for Serialization
        ///</summary>
        protected RefLevel(System.Runtime.Serialization.SerializationInfo info,
                System.Runtime.Serialization.StreamingContext ctx)
            : base(info, ctx)
        {
            // The type name is read into a local and not used afterwards.
            string   REXLevel = this.GetType().Name;
            int ver  = (int)info.GetValue("Level.ver", typeof(int));
            LevelName = (string)info.GetValue("name", typeof(string));
            m_LevelElevation  = (DataLevelElevation)info.GetValue("elv",  typeof(DataLevelElevation));
           
        }

        ///<summary>
        /// Do not use this funciton, this is for Serialization
        ///</summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext ctx)
        {
            string REXLevel = this.GetType().Name;
            base.GetObjectData(info, ctx);

            info.AddValue("Level.ver", CurrentVersion);

            info.AddValue("name", LevelName);
            info.AddValue("elv", m_LevelElevation);
            
        }
        #endregion
        /// <summary>
        /// Copying constructor
        /// </summary>
        /// <param name="src">REXLevel object source</param>
        private RefLevel(RefLevel src) : base(src)
        {
            this.LevelName =src.LevelName ;
            // The clone gets an elevation object of its own, so setting m_elevation on one leaves
            // the other as it was.
            m_LevelElevation= new DataLevelElevation(src.m_LevelElevation);
        }

        public override ModelElementBase MakeClone()
        {
            RefLevel clone = new RefLevel(this);

            return clone;
        }

        public override EnumCompareResult Compare(ModelElementBase other, ref List<EnumDiff> DiffList)
        {
             RefLevel om = other as RefLevel;
             if (om == null) return EnumCompareResult.eCmpResDifferent;

            base.Compare(om, ref DiffList);

            if (m_LevelElevation.Compare(om.m_LevelElevation) == EnumCompareResult.eCmpResDifferent)
            {
                // An elevation mismatch is recorded as a geometry difference.
                DiffList.Add(EnumDiff.eDiffGeometry);
            }

            return (DiffList.Count == 0) ? EnumCompareResult.eCmpResEqual : EnumCompareResult.eCmpResDifferent;
        }

        public override String ToText()
        {
            String res = this.m_LevelElevation.ToText();
            return res;
        }


        /// <summary>
        /// Reads and writes go straight through to the held elevation object.
        /// </summary>
        public Double m_elevation
        {
            get
            {
                return m_LevelElevation.m_elevation;
            }
            set
            {
                m_LevelElevation.m_elevation = value;
            }
        }
    }
}
