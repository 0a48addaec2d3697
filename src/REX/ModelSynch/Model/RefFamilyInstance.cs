/*
 * Abstract element base that carries a structural type, a facing orientation, and section and
 * material descriptors, and gives them serialization, copying and comparison. GetObjectData and
 * the serialization constructor each chain to the base first and then write or read the same keys,
 * so any new field needs a matching key on both sides. Compare fills a caller-owned difference
 * list, while CompareAttribute answers for one attribute at a time.
 */
using System;
using System.Collections.Generic;
using REX.ModelSynch.Data;
using REX.ModelSynch.Model;
using REX.Common.Geometry;


namespace REX.ModelSynch.Model
{
	[Serializable]
	public abstract class RefFamilyInstance : RefElement
	{
		/// <summary>
		/// Written to the stream under FamilyInstance.ver; on reading, the stored version is
		/// fetched and then discarded.
		/// </summary>
		private int CurrentVersion = 1;

		public EStructuralType					structuralType;
		public REXxyz							FacingOrientation;

		#region Properties [all public]
		// SEE:
		//	I. DataGeneralElements.cs - Data.DataFamilySectionType			SectionFT;
		//	I. DataGeneralElements.cs - Data.DataFamilyMaterialType			MaterialFT;
		// ...move on...
		public REX.ModelSynch.Data.DataFamilySectionType SectionFT = null;
		public REX.ModelSynch.Data.DataFamilyMaterialType MaterialFT = null;
		#endregion



		// link to base and override virtual functions
		public RefFamilyInstance(EStructuralType type)
		{
			this.structuralType = type;
			// Section and material start as fresh empty descriptors, so Compare and
			// CompareAttribute can call their Compare methods on a newly built instance.
			this.SectionFT = new Data.DataFamilySectionType();
			this.MaterialFT = new Data.DataFamilyMaterialType();
			this.FacingOrientation = new REXxyz();
		}





		// link to base and override virtual functions
		#region [ Serialization-related code ]

		//*******************************************************************
		//*******************************************************************
		//*******************************************************************

		protected RefFamilyInstance(System.Runtime.Serialization.SerializationInfo info,
								System.Runtime.Serialization.StreamingContext ctx)
			: base(info, ctx)
		{
			// retrieve the class version used during the serialization.
			// NOTE: in this implementation we ignore the class version.
			int ver = (int)info.GetValue("FamilyInstance.ver", typeof(Int32));
			// Each key read here must match one written in GetObjectData, or GetValue throws a
			// SerializationException.
			structuralType = (EStructuralType)info.GetValue("type", typeof(EStructuralType));
			SectionFT = (REX.ModelSynch.Data.DataFamilySectionType)info.GetValue("sec", typeof(REX.ModelSynch.Data.DataFamilySectionType));
			MaterialFT = (REX.ModelSynch.Data.DataFamilyMaterialType)info.GetValue("mat", typeof(REX.ModelSynch.Data.DataFamilyMaterialType));
			FacingOrientation = (REX.Common.Geometry.REXxyz)info.GetValue("facor", typeof(REX.Common.Geometry.REXxyz));

		}

		/************************************************/
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
										System.Runtime.Serialization.StreamingContext ctx)
		{
			// Base data goes first, mirroring the serialization constructor, which runs the base
			// constructor before reading these keys.
			base.GetObjectData(info, ctx);
			info.AddValue("FamilyInstance.ver", CurrentVersion);
			info.AddValue("type", structuralType);
			info.AddValue("sec", SectionFT);
			info.AddValue("mat", MaterialFT);
			info.AddValue("facor", FacingOrientation);
		}

		//*******************************************************************
		//*******************************************************************
		//*******************************************************************

		#endregion [ Serialization-related code ]

		// this is called from the Clone() method which is defined in this calls' base
		// Unfortunately we need to do this for each new class we derive from RefElement
		internal RefFamilyInstance(RefFamilyInstance src)
			: base(src)
		{
			this.structuralType = src.structuralType;
			// Section and material are reference types, so the copy shares the same descriptor
			// objects with src, and a change made through either instance shows in both.
			this.SectionFT = src.SectionFT;
			this.MaterialFT = src.MaterialFT;
			this.FacingOrientation = src.FacingOrientation;
		}



		//_______________________________________
		// Compares the REF object with (object)src
		public override EnumCompareResult Compare(ModelElementBase other, ref List<EnumDiff> DiffList)
		{
			RefFamilyInstance orig = other as RefFamilyInstance;
			base.Compare(orig, ref DiffList);
			// A structural type mismatch is recorded as a geometry difference, not as a separate
			// code.
			if (this.structuralType != orig.structuralType)
				DiffList.Add(EnumDiff.eDiffGeometry);
			if (this.SectionFT.Compare(orig.SectionFT) == EnumCompareResult.eCmpResDifferent)
				DiffList.Add(EnumDiff.eDiffSection);
			if (this.MaterialFT.Compare(orig.MaterialFT) == EnumCompareResult.eCmpResDifferent)
				DiffList.Add(EnumDiff.eDiffMaterial);
			// The result looks at the whole list, so entries already placed there by the caller or
			// by base.Compare also give eCmpResDifferent; for example, an empty list where only
			// the material differs ends as [eDiffMaterial] and the method returns Different.
			return (DiffList.Count == 0) ? EnumCompareResult.eCmpResEqual : EnumCompareResult.eCmpResDifferent;
		}



		//________________________________________
		public override EnumCompareResult CompareAttribute(IModelElement other,
													EnumAttributeType attr)
		{
			RefFamilyInstance orig = other as RefFamilyInstance;
			// Only material and section are answered here; any other attribute, or an other that
			// is not a RefFamilyInstance, gives eCmpResNotCompared.
			if (orig != null)
			{
				switch (attr)
				{
					case EnumAttributeType.eAttrMaterial:
						return this.MaterialFT.Compare(orig.MaterialFT);
					case EnumAttributeType.eAttrSection:
						return this.SectionFT.Compare(orig.SectionFT);
				}
			}
			return EnumCompareResult.eCmpResNotCompared;
		}


	}
}
