using System;
using System.Collections.Generic;
using REX.ModelSynch;
using REX.ModelSynch.Model;

namespace REX.ModelSynch.Model
{
	[Serializable]
	public class RefGroup : RefElementBase
	{
		private static int CurrentVersion = 1;

		public string GroupName;

		private List<RefElementBase>	elementsArr = null;

		public RefGroup() {
			elementsArr = new List<RefElementBase>();
		}

		/// <summary>
		/// Throws ArgumentOutOfRangeException when ind is negative or not below GroupSize().
		/// </summary>
		public RefElementBase GetElementFromGroup(int ind) { return elementsArr[ind]; }

		public void AddElementToGroup(ref RefElementBase elem) { elementsArr.Add(elem); }

		/// <summary>
		/// Returns false when idx is not below the count. A negative idx still reaches the indexer
		/// and throws.
		/// </summary>
		public bool ReplaceElementInGroup(int idx, ref RefElementBase elem) { if(idx<elementsArr.Count) {elementsArr[idx]=elem;return true;} else return false; }

		public int GroupSize() { return elementsArr.Count; }

		// link to base and override virtual functions
		#region [ Serialization-related code ]

		//*******************************************************************
		//*******************************************************************
		//*******************************************************************

		protected RefGroup(System.Runtime.Serialization.SerializationInfo info, 
					System.Runtime.Serialization.StreamingContext ctx) : base(info, ctx)
		{
			// retrieve the class version used during the serialization.
			// NOTE: in this implementation we ignore the class version.
			string clname = GetType().Name;
			// GetValue throws when the key is missing, so a stream written without "Group.ver"
			// cannot be read even though the version is not used.
			int ver = (int)info.GetValue("Group.ver", typeof(Int32));
			GroupName = (string)info.GetValue("groupname", typeof(string));
			elementsArr = (List<RefElementBase>)info.GetValue("elements", typeof(List<RefElementBase>));
		}

		/************************************************/
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, 
						System.Runtime.Serialization.StreamingContext ctx)
		{
			string clname = GetType().Name;
			base.GetObjectData(info, ctx);
			// The version, the group name and the element list go into the stream. The keys must
			// match the ones read in the serialization constructor.
			info.AddValue("Group.ver", CurrentVersion);
			info.AddValue("groupname", GroupName);
			info.AddValue("elements", elementsArr);
		}

		//*******************************************************************
		//*******************************************************************
		//*******************************************************************

		#endregion [ Serialization-related code ]

		// this is called from the MakeClone() method below
		private RefGroup(RefGroup src) : base(src)
		{
			GroupName = src.GroupName;
			// A new list is made, but it holds the same element objects, so a change to an element
			// shows in both the clone and the source group.
			this.elementsArr = new List<RefElementBase>();
			foreach (RefElementBase it in src.elementsArr)
			{
				this.elementsArr.Add(it);
			}
		}

		public override ModelElementBase MakeClone()
		{
			RefGroup gg = new RefGroup(this);
			return gg;
		}
    }
}
