/*
 * Plain data holders for a synchronization link. LinkInfo names the link, its type and its two
 * application endpoints, and SynLink pairs that info with a SynchronizationArray and an erased
 * flag. Erase only sets the flag, so callers must check IsErased rather than expect the link to be
 * removed.
 */
using System;

namespace REX.ModelSynch {
	public class SynLink : ISynchronizationLink {

		public LinkInfo			Info;
		public SynchronizationArray	SynArray;
		private bool			erased;

		public SynLink(LinkInfo LInfo) {
			Info = LInfo;
			SynArray = new SynchronizationArray();
			erased = false;
		}

		/// <summary>
		/// The copy gets its own LinkInfo and SynchronizationArray, and erased is reset to false
		/// even when the source link was erased.
		/// </summary>
		public SynLink(SynLink link) {
			Info = new LinkInfo(link.Info);
			SynArray = new SynchronizationArray(link.SynArray);
			erased = false;
		}

		public void Erase() {
			erased = true;
		}

		public bool IsErased() {
			return erased;
		}

	}

	public class LinkInfo {
		private string			LinkName;
		private SynLinkAppInfo		ApplicationInfo1;
		private SynLinkAppInfo		ApplicationInfo2;
		private SynLinkType		LinkType;

		public LinkInfo(string LName, SynLinkType LType, SynLinkAppInfo info1, SynLinkAppInfo info2) {
			LinkName = LName;
			LinkType = LType;
			ApplicationInfo1 = info1;
			ApplicationInfo2 = info2;
		}

		/// <summary>
		/// Copies the name and type but shares both SynLinkAppInfo objects with linkinfo, so
		/// setting AppType or Path through one copy is seen by the other.
		/// </summary>
		public LinkInfo(LinkInfo linkinfo) {
			LinkName = linkinfo.LinkName;
			LinkType = linkinfo.LinkType;
			ApplicationInfo1 = linkinfo.ApplicationInfo1;
			ApplicationInfo2 = linkinfo.ApplicationInfo2;
		}

		public SynLinkAppInfo AppInfo1 { get { return ApplicationInfo1; } }
		public SynLinkAppInfo AppInfo2 { get { return ApplicationInfo2; } }
		public string Name { get { return LinkName; } set { LinkName = value; } }
		public SynLinkType Type { get { return LinkType; } set { LinkType = value; } }
	}

	// We are passing information about the applications between which a Link has been
	// defined - e.g. ModelShare.Microstation and ModelShare.AutoCAD etc.
	public class SynLinkAppInfo {
		// The Application type
		private EnumSynchAppType ApplicationType;
		// [for the time being] The path of the rex File we are performing the Sychronization
		private string FilePath;

		public SynLinkAppInfo(EnumSynchAppType type, string path) { 
			ApplicationType = type; 
			FilePath = path; 
		}

		public EnumSynchAppType AppType { get { return ApplicationType; } set { ApplicationType = value; } }
		public string Path { get { return FilePath; } set { FilePath = value; } }
	}
}
