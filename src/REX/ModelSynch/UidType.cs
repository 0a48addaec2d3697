using System;
using REX;
using REX.ModelSynch;

namespace REX.ModelSynch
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
