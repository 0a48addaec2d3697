using System;
using TELRETIA;
using TELRETIA.ModelSynch;

namespace TELRETIA.ModelSynch
{
	/// <summary> Type of element unique identification. </summary>
	public enum UidType
	{
		/// <summary>
		/// Which application assigned an element identifier.
		/// </summary>
		eUidUnknown, eUidRevit, eUidAsd, eUidRbt
	};
}
