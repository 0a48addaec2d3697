/*
 * Wraps a section family type and a material family type as serializable element attributes. Each
 * class writes a version number and its fields under fixed keys in GetObjectData and reads them
 * back by the same keys in its protected serialization constructor. Compare reports two attributes
 * equal only when the other attribute is of the same class and both sides hold a non-null ft that
 * matches. Section types match through CompareTo; material types match on the NAME in their
 * description parameters.
 */
using System;
using System.Runtime.Serialization;
using REX.ModelSynch.Model;
using REX.ContentGenerator.Families;

namespace REX.ModelSynch.Data
{
	#region class SectionType
	[Serializable]
	public class DataFamilySectionType : IElementAttribute, ISerializable 
	{
		public REXFamilyType_Section ft;
		public string FamilyName;
		public string TypeName;

		public int ASDSectionIdReplacement;

		/// <summary>
		/// Written under the version key; the serialization constructor reads the stored value into
		/// a local and does not branch on it.
		/// </summary>
		private   int CurrentVersion = 2;

		public DataFamilySectionType()
		{}
		
		/// <summary>
		/// Keys read here must match the ones written in GetObjectData, or GetValue throws
		/// SerializationException for the missing entry.
		/// </summary>
		protected DataFamilySectionType(SerializationInfo info, StreamingContext ctx)
		{
			int ver = (int)info.GetValue("DFamSecType.ver", typeof(int));

			ft  = (ContentGenerator.Families.REXFamilyType_Section)info.GetValue("ft", typeof(ContentGenerator.Families.REXFamilyType_Section));
			FamilyName = (string)info.GetValue("FamilyName", typeof(string));
			TypeName = (string)info.GetValue("TypeName", typeof(string));
		}

		public virtual void GetObjectData(SerializationInfo info, StreamingContext ctx)
		{
			info.AddValue("DFamSecType.ver", CurrentVersion);
			
			info.AddValue("ft", ft);

			info.AddValue("FamilyName", FamilyName);
			info.AddValue("TypeName", TypeName);
		}

		public virtual string ToText()	{ return ft.FamilyName; }

		/// <summary>
		/// Any other attribute class, or a null ft on either side, yields eCmpResDifferent, so two
		/// attributes whose ft are both null still compare as different.
		/// </summary>
		public virtual EnumCompareResult Compare(IElementAttribute att)
		{
			DataFamilySectionType fType = att as DataFamilySectionType;
			if ( fType != null )
			{
				if( ft != null && fType.ft != null )
				{
					if ( ft.CompareTo(fType.ft) == 0 )
						return EnumCompareResult.eCmpResEqual;
				}

				return EnumCompareResult.eCmpResDifferent;
			}
			else
				return EnumCompareResult.eCmpResDifferent;
		}
	}
	#endregion // class SectionType

	#region class MaterialType
	[Serializable]
	public class DataFamilyMaterialType : IElementAttribute, ISerializable 
	{
		public REXFamilyType_Material ft;
		private   int CurrentVersion = 1;

		public DataFamilyMaterialType()
		{}
		
		protected DataFamilyMaterialType(SerializationInfo info, StreamingContext ctx)
		{
			// Same key layout as GetObjectData below: a version entry followed by the single ft
			// entry.
			int ver = (int)info.GetValue("DFamMatType.ver", typeof(int));

			ft  = (ContentGenerator.Families.REXFamilyType_Material)info.GetValue("ft", typeof(REXFamilyType_Material));
		}

		public virtual void GetObjectData(SerializationInfo info, StreamingContext ctx)
		{
			info.AddValue("DFamMatType.ver", CurrentVersion);
			info.AddValue("ft", ft);
		}

		public virtual string ToText()	{ return ft.FamilyName; }

		public virtual EnumCompareResult Compare(IElementAttribute att)
		{
			DataFamilyMaterialType fType = att as DataFamilyMaterialType;
			if ( fType != null )
			{
				if( ft != null && fType.ft != null )
				{
					// Material types match on description name alone, so two types with the same
					// NAME but other differing parameters count as equal.
					if ( ft.Parameters.Description.NAME == fType.ft.Parameters.Description.NAME )
						return EnumCompareResult.eCmpResEqual;
				}

				return EnumCompareResult.eCmpResDifferent;
			}
			else
				return EnumCompareResult.eCmpResDifferent;
		}
	}
	#endregion // class MaterialType
}
