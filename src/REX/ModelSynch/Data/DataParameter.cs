/*
 * A serializable parameter that holds either an integer or a level reference, and a type tag says
 * which one applies. SetParameter(int) switches the tag to INT and sets Level to null.
 * SetParameter(RefLevel) switches it to LEVEL, makes sure a Level exists and sets Int to 0.
 * Compare checks the tags first and then compares only the field that the tag selects.
 */
using System;
using REX.ModelSynch.Model;
namespace REX.ModelSynch.Data
{
    [Serializable()]
    public class DataParameter: System.Runtime.Serialization.ISerializable
    {
        public ParamType type;
        public DataLevel Level;
        public int Int;

        public DataParameter()
        {
            Level = new DataLevel();
            type = ParamType.INT;
            Int = -1;
        }
        public DataParameter(int i)
        {
            Level = new DataLevel();
            type = ParamType.INT;
            Int = i;
        }
        #region ISerializable Members
        ///<summary>
        /// Do not use this funciton, this is for Serialization
        ///</summary>
        protected DataParameter(System.Runtime.Serialization.SerializationInfo info, 
                System.Runtime.Serialization.StreamingContext    ctx)
        {
            // These keys must match the ones written in GetObjectData, because
            // SerializationInfo.GetValue throws when a key is absent.
            int ver = (int)info.GetValue("DParameter.ver", typeof(int));
            type  =    (ParamType)info.GetValue("paramType",  typeof(ParamType));
            Level =     (DataLevel)info.GetValue("lev", typeof(DataLevel));
            Int =   (int)info.GetValue("Int", typeof(int));

        }
        static int CurrentVersion = 1;

        ///<summary>
        /// Do not use this funciton, this is for Serialization
        ///</summary>
        public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
                        System.Runtime.Serialization.StreamingContext ctx)
        {
            info.AddValue("DParameter.ver", CurrentVersion);
            info.AddValue("paramType", type);
            info.AddValue("lev", Level);
            info.AddValue("Int", Int);
        }

        #endregion

        internal DataParameter(DataParameter src)
        {
            this.type = src.type;
            // An INT parameter set through SetParameter(int) has a null Level, so the copy also
            // keeps a null Level in that case.
            if(src.Level != null)
            this.Level = new DataLevel(src.Level);
            this.Int = src.Int;
        }

        /// <summary>
        /// INT parameters are compared by Int, LEVEL parameters by Level; an INT parameter may have
        /// no Level.
        /// </summary>
        public EnumCompareResult Compare(DataParameter other)
        {
            if (type != other.type)
                return EnumCompareResult.eCmpResDifferent;
            if (type == ParamType.INT)
                return (Int == other.Int ? EnumCompareResult.eCmpResEqual : EnumCompareResult.eCmpResDifferent);
            // This point is reached only for a LEVEL parameter. SetParameter(RefLevel) guarantees
            // that such a parameter has a Level.
            if (Level.Compare(other.Level) == EnumCompareResult.eCmpResDifferent)
                return EnumCompareResult.eCmpResDifferent;
            return EnumCompareResult.eCmpResEqual;
        }
        public void SetParameter(RefLevel lev)
        {
            this.type = ParamType.LEVEL;
            // An existing Level is reused, and only its LevelRef is replaced.
            if (this.Level == null)
                this.Level = new DataLevel();
            this.Level.LevelRef =lev ;
            Int = 0;
        }
        public void SetParameter(int k)
        {
            this.type = ParamType.INT;
            this.Level = null;
            Int = k;
        } 
    }
}
