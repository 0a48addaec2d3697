/*
 * Abstract base for elements that host openings; it keeps their list, saves it after RefElement's
 * data under its own version key, and hands it out or copies it as new lists.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using REX.ModelSynch.Data;
using REX.ModelSynch;

namespace REX.ModelSynch.Model
{
    [Serializable]
    public abstract class RefHostElement : REX.ModelSynch.Model.RefElement
    {
        private static int CurrentVersion = 1;
        
        public List<DataOpening> openingsArray = null;

        public RefHostElement() : base() {
            openingsArray = new List<DataOpening>();
        }

        // The constructor for deserialization
        protected RefHostElement(SerializationInfo info, StreamingContext ctx) : base(info, ctx)
        {
            int version = (int)info.GetValue("HostElement.ver", typeof(int));
            this.openingsArray = (List<DataOpening>)info.GetValue("OpeningsArr", typeof(List<DataOpening>));
        }

        // The method to serialize the ObjBase - only GetObjectData
        public override void GetObjectData(SerializationInfo info, StreamingContext ctx)
        {
            // must call this from derived classes
            base.GetObjectData(info, ctx);

            info.AddValue("HostElement.ver", RefHostElement.CurrentVersion);
            info.AddValue("OpeningsArr", this.openingsArray, typeof(List<DataOpening>));
        }

        /// <summary>
        /// The new list holds the same DataOpening objects as the source, and a null source list
        /// makes AddRange throw.
        /// </summary>
        internal RefHostElement(RefHostElement src) : base(src) {
            this.openingsArray = new List<DataOpening>();
            this.openingsArray.AddRange(src.openingsArray);
        }

        /// <summary>
        /// A fresh list is returned so callers can add or remove entries without changing the
        /// element, and a null list yields an empty result.
        /// </summary>
        public override List<DataOpening> GetOpeningData() {
            List<DataOpening> res = new List<DataOpening>();
            if (this.openingsArray != null)
                res.AddRange(this.openingsArray);
            return res;
        }
    }
}
