/*
 * Gives referenced model elements an identity: RefElementBase keeps a UniqueId, returns it from
 * GetUniqueId and writes it with a version number through ISerializable, and RefElement adds only
 * its own version key on top. Both Compare overrides report equal without looking at the other
 * element. Every constructor here, including the serialization and copy ones, runs
 * ModelElementBase's parameterless constructor, so the update and failure flags start cleared and
 * are neither stored nor copied.
 */
using System;
using REX.ModelSynch.Data;
using System.Collections.Generic;
using REX.ModelSynch.Resources.Strings;
using System.Runtime.Serialization;

namespace REX.ModelSynch.Model
{
    //#########################################################
    [Serializable]
    public abstract class RefElementBase : ModelElementBase, ISerializable
    {
        private static int CurrentVersion = 1;
        public UniqueId UnId;

        public RefElementBase()
        {
        }

        public override EnumCompareResult Compare(ModelElementBase other, ref List<EnumDiff> DiffList)
        {
            return EnumCompareResult.eCmpResEqual;
        }
        public override UniqueId GetUniqueId()
        {
            return UnId;
        }
        #region serialization
        //*********************************************************
        // serialization constructor
        protected RefElementBase(SerializationInfo info, StreamingContext ctx)
        {
            //Assign the values to the correct variables
            int ver = (int)info.GetValue("ElementBase.ver", typeof(int));
            // Must match the "uid" key written in GetObjectData.
            UnId = (UniqueId)info.GetValue("uid", typeof(UniqueId) );
        }
        public virtual void GetObjectData(SerializationInfo info, StreamingContext ctx)
        {
            info.AddValue("ElementBase.ver", CurrentVersion);
            info.AddValue("uid", UnId);
        }
        /// <summary>
        /// The copy is given the result of UniqueId.CreateUniqueId(src.UnId) instead of holding
        /// src.UnId itself.
        /// </summary>
        internal RefElementBase(RefElementBase src)
        {
            //!!! if something added to base, it must also be added here
            UnId = UniqueId.CreateUniqueId( src.UnId );
        }
        #endregion serialization
    }


    //#########################################################
    [Serializable]
    public abstract class RefElement : RefElementBase
    {
        private static int CurrentVersion = 1;
        public RefElement()
        {
        }
        public override EnumCompareResult Compare(ModelElementBase other, ref List<EnumDiff> DiffList)
        {
            return EnumCompareResult.eCmpResEqual;
        }
        #region serialization
        //*********************************************************
        // serialization constructor
        protected RefElement(SerializationInfo info, StreamingContext ctx) : base(info, ctx)
        {
            //Assign the values to the correct variables
            int ver = (int)info.GetValue("Element.ver", typeof(int));
        }
        public override void GetObjectData(SerializationInfo info, StreamingContext ctx)
        {
            // The base's keys are written first and this class's version after them; the
            // serialization constructor likewise reads the base's keys through base(info, ctx)
            // before its own.
            base.GetObjectData(info, ctx);

            info.AddValue("Element.ver", CurrentVersion);
        }
        /// <summary>
        /// Chains to the base copy constructor, which is where UnId is taken over.
        /// </summary>
        internal RefElement(RefElement src) : base(src)
        {
            //!!! if something added to base, it must also be added here
        }
        #endregion serialization
    }

}
