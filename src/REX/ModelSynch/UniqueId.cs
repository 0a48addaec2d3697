using System;
using System.Runtime.Serialization;


namespace REX.ModelSynch
{
    /// <summary>
    /// Base class for Unique Id
    /// </summary>
    [Serializable()]
    public abstract class UniqueId : ISerializable
    {
        /// <summary>
        /// This type tag is saved and read back, and CreateUniqueId(UniqueId) uses it to choose
        /// which subclass to construct.
        /// </summary>
        private UidType type;

        /// <summary>
        /// Creates a new unique id based on type.
        /// </summary>
        /// <param name="type">eUidAsd or eUidRevit</param>
        /// <param name="str">ASD Handle as string</param>
        /// <returns>New unique id, or null for an unknown type</returns>
        public static UniqueId CreateUniqueId(UidType type, string str)
        {
            // Returns null for any type other than eUidRevit or eUidAsd, so callers must handle a
            // null result.
            if (type == UidType.eUidRevit)
                return new RvtUniqueId(str);
            if (type == UidType.eUidAsd)
                return new AsdUniqueId(str);
            return null;
        }


        /// <summary>
        /// Creates a UniqueId based on Type and value of an existing uid
        /// </summary>
        /// <param name="uid">UniqueId of the object</param>
        /// <returns>UniqueId</returns>
        public static UniqueId CreateUniqueId(UniqueId uid)
        {
            // A null source gives null, so an id that was never set stays unset in the copy.
            if (uid == null)
                return null;

            // The cast assumes that the type tag matches the runtime class. This holds when the
            // object was built through the subclass constructors, which always pass their own tag.
            if (uid.type == UidType.eUidRevit)
                return new RvtUniqueId((RvtUniqueId)uid);
            if (uid.type == UidType.eUidAsd)
                return new AsdUniqueId((AsdUniqueId)uid);
            return null;
        }


#region SERIALIZATION

        /// <summary>
        /// Construct unique id of the given type
        /// </summary>
        /// <param name="t">Identifier type</param>
        public UniqueId(UidType t) {type = t;}


        /// <summary>
        /// Construct Unique Id form serialize data
        /// </summary>
        /// <param name="info">Serialization info context</param>
        /// <param name="ctx">Serialization context</param>
        protected UniqueId(SerializationInfo info, StreamingContext ctx)
        {
            // Key "type" is the one written by GetObjectData. Subclasses read their own keys after
            // this.
            type = (UidType)info.GetValue("type", typeof(UidType));
        }


        /// <summary>
        /// Save unique id as serialized data
        /// </summary>
        /// <param name="info">Serialization info context</param>
        /// <param name="ctx">Serialization context</param>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext ctx)
        {
            info.AddValue("type", type);
        }

#endregion SERIALIZATION


        /// <summary>
        /// Check equality of unique ids
        /// </summary>
        /// <param name="uid">Unique id to check</param>
        /// <returns>Evidence of equality</returns>
        public virtual bool IsEqual(UniqueId uid) { return false; }


        /// <summary>
        /// Unique Id type
        /// </summary>
        /// <returns>Unique id type</returns>
        public UidType Type() { return type; }
        /// <summary>
        /// Reports whether the id refers to no object.
        /// </summary>
        public abstract bool IsNull();
        /// <summary>
        /// Returns the stored identifier text, which may be null.
        /// </summary>
        public abstract string AsString();
    }

    /// <summary>
    /// Unique Id for AutoCAD object
    /// </summary>
    [Serializable()]
    public class AsdUniqueId : UniqueId
    {
        /// <summary>
        /// Handle text is kept exactly as given. Null, an empty string and "0" all count as empty
        /// in IsNull.
        /// </summary>
        private string HandleAsString;

        /// <summary>
        /// Construct Unique Id from string
        /// </summary>
        /// <param name="asdhandle">ObjectHandle.ToString</param>
        public AsdUniqueId(string asdhandle) : base(UidType.eUidAsd) { HandleAsString = asdhandle; }


        /// <summary>
        /// Construct from another instance
        /// </summary>
        /// <param name="src">Source instance</param>
        public AsdUniqueId(AsdUniqueId src) : base(UidType.eUidAsd) { HandleAsString = src.HandleAsString; }


        /// <summary>
        /// Construct Unique Id form serialize data
        /// </summary>
        /// <param name="info">Serialization info context</param>
        /// <param name="ctx">Serialization context</param>
        protected AsdUniqueId(SerializationInfo info, StreamingContext ctx)
            : base(info, ctx)
        {
            HandleAsString = (string)info.GetValue("handle", typeof(string));
        }


        /// <summary>
        /// Save unique id as serialized data
        /// </summary>
        /// <param name="info">Serialization info context</param>
        /// <param name="ctx">Serialization context</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext ctx)
        {
            base.GetObjectData(info, ctx);

            info.AddValue("handle", HandleAsString);
        }


        /// <summary>
        /// Is unique id empty
        /// </summary>
        public override bool IsNull()
        {
            if (HandleAsString == null) return true;
            if (HandleAsString.Length == 0) return true;
            // The handle "0" is treated the same as a missing handle.
            if (HandleAsString == "0") return true;
            return false;
        }


        /// <summary>
        /// Check equality of unique ids
        /// </summary>
        /// <param name="uid">Unique id to check</param>
        /// <returns>Evidence of equality</returns>
        public override bool IsEqual(UniqueId uid)
        {
            // An id of a different kind, or null, is never equal to an ASD id.
            AsdUniqueId asd = uid as AsdUniqueId;
            if (asd != null)
            {
                // Ordinal string equality, so two null handles count as equal.
                if (this.HandleAsString == asd.HandleAsString)
                    return true;
            }
            return false;
        }


        /// <summary>
        /// Return the uniqueId as a string
        /// </summary>
        /// <returns>Handle as string</returns>
        public override string AsString()
        {
            return HandleAsString;
        }
    }



    /// <summary>
    /// Unique Id for Revit object
    /// </summary>
    [Serializable()]
    public class RvtUniqueId : UniqueId
    {
        private string RvtUid;

        /// <summary>
        /// Construct Unique Id from string
        /// </summary>
        /// <param name="ruid">UniqueId in string type</param>
        public RvtUniqueId(string ruid) : base(UidType.eUidRevit) { RvtUid = ruid; }


        /// <summary>
        /// Construct from another instance
        /// </summary>
        /// <param name="src">Source instance</param>
        public RvtUniqueId(RvtUniqueId src) : base(UidType.eUidRevit) { RvtUid = src.RvtUid; }


        /// <summary>
        /// Construct Unique Id form serialize data
        /// </summary>
        /// <param name="info">Serialization info context</param>
        /// <param name="ctx">Serialization context</param>
        protected RvtUniqueId(SerializationInfo info, StreamingContext ctx)
            : base(info, ctx)
        {
            RvtUid = (string)info.GetValue("rvtuid", typeof(string));
        }


        /// <summary>
        /// Save unique id as serialized data
        /// </summary>
        /// <param name="info">Serialization info context</param>
        /// <param name="ctx">Serialization context</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext ctx)
        {
            base.GetObjectData(info, ctx);

            info.AddValue("rvtuid", RvtUid);
        }


        /// <summary>
        /// Is unique id empty
        /// </summary>
        public override bool IsNull()
        {
            return string.IsNullOrEmpty(RvtUid);
        }


        /// <summary>
        /// Check equality of unique ids
        /// </summary>
        /// <param name="uid">Unique id to check</param>
        /// <returns>Evidence of equality</returns>
        public override bool IsEqual(UniqueId uid)
        {
            // Only another Revit id can match. The check uses ordinal string equality, so two null
            // ids count as equal.
            RvtUniqueId rvt = uid as RvtUniqueId;
            if (rvt != null)
            {
                if (this.RvtUid == rvt.RvtUid)
                    return true;
            }
            return false;
        }


        /// <summary>
        /// Return the uniqueId as a string
        /// </summary>
        /// <returns>Unique id as string</returns>
        public override string AsString()
        {
            return RvtUid;
        }
    }
}
