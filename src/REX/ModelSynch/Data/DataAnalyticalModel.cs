using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace REX.ModelSynch.Data
{
	// We will define classes derived from this one for each Semantic Type
	// We need the Serializable attribute otherwise the Model and its children will be ignored during Serialization
	// NOTE: Every class in the Model hierarchy must be defined to inherit from ISerializable
	[Serializable]
	public class DataAnalyticalModel : ISerializable
	{
		//___________________________________________________________________
		private static int CurrentVersion = 1;




		//===================================================================
		public DataAnalyticalModel()
		{
		}


		
		//===================================================================
		public EnumCompareResult Compare(DataAnalyticalModel other)
		{
			// Always reports equal. The Floor and Wall versions only return different when this
			// does, so at present they never do.
			return EnumCompareResult.eCmpResEqual;
		}





		#region [ Serialization-related code ]
		//*******************************************************************
		//*******************************************************************
		//*******************************************************************

		protected DataAnalyticalModel(SerializationInfo info, StreamingContext ctx)
		{
			// retrieve the class version used during the serialization.
			// NOTE: in this implementation we ignore the class version.
			int ver = (int)info.GetValue("DAnalytModel.ver", typeof(Int32));
		}

		/************************************************/
		public virtual void GetObjectData(SerializationInfo info, StreamingContext ctx)
		{
			// Derived classes call this first and then add their own keys. Every key must be
			// unique within one object's SerializationInfo, which is why each level uses its own
			// ".ver" name.
			info.AddValue("DAnalytModel.ver", CurrentVersion);
		}

		//*******************************************************************
		//*******************************************************************
		//*******************************************************************
		#endregion [ Serialization-related code ]

		internal DataAnalyticalModel(DataAnalyticalModel src)
		{
		}

	}
	// END OF [ class DataAnalyticalModel ]
}


namespace REX.ModelSynch.Data
{
	/// <summary>
	/// Floor data as a list of solids.
	/// </summary>
	[Serializable]
	public class DataAnalyticalModelFloor : DataAnalyticalModel
	{
		public List<SingleSolid>	singleFloorArrayList = null;
		private static int CurrentVersion = 1;


		// construction
		public DataAnalyticalModelFloor()
		{
			this.singleFloorArrayList = new List<SingleSolid>();
		}


		//________________________________________
		public EnumCompareResult Compare(DataAnalyticalModelFloor other)
		{
			// This is a new method, not an override. A call through a DataAnalyticalModel
			// reference runs the base Compare. The solid lists are not compared.
			if (base.Compare(other) == EnumCompareResult.eCmpResDifferent)
				return EnumCompareResult.eCmpResDifferent;

			return EnumCompareResult.eCmpResEqual;
		}
		


		#region [ Serialization-related code ]

		//*******************************************************************
		//*******************************************************************
		//*******************************************************************

		protected DataAnalyticalModelFloor(SerializationInfo info,
								StreamingContext ctx) : base(info, ctx)
		{
			// retrieve the class version used during the serialization.
			// NOTE: in this implementation we ignore the class version.
			int ver = (int)info.GetValue("DAnalytModelFloor.ver", typeof(Int32));

			// The same "singleSolidArr" key is used by the wall class. This is allowed because
			// each object gets its own SerializationInfo.
			singleFloorArrayList = (List<SingleSolid>)info.GetValue("singleSolidArr", typeof(List<SingleSolid>));
		}

		/************************************************/
		public override void GetObjectData(SerializationInfo info, StreamingContext ctx)
		{
			base.GetObjectData(info, ctx);
			info.AddValue("DAnalytModelFloor.ver", CurrentVersion);

			info.AddValue("singleSolidArr", singleFloorArrayList, typeof(List<SingleSolid>));
		}

		//*******************************************************************
		//*******************************************************************
		//*******************************************************************
		#endregion [ Serialization-related code ]

		internal DataAnalyticalModelFloor(DataAnalyticalModelFloor src)
			: base(src)
		{

			// A new list is made, but it holds the same SingleSolid objects as the source, so
			// editing a solid changes both.
			this.singleFloorArrayList = new List<SingleSolid>();
			this.singleFloorArrayList.AddRange(src.singleFloorArrayList);

		}

	}
	// END OF [ class DataAnalyticalModelFloor ]
}


namespace REX.ModelSynch.Data
{
	[Serializable]
	public class DataAnalyticalModelWall : DataAnalyticalModel
	{
		public List<SingleSolid>	singleWallArrayList = null;
		private static int CurrentVersion = 1;


		// construction
		public DataAnalyticalModelWall()
		{
			this.singleWallArrayList = new List<SingleSolid>();
		}


		//________________________________________
		public EnumCompareResult Compare(DataAnalyticalModelWall other)
		{
			if (base.Compare(other) == EnumCompareResult.eCmpResDifferent)
				return EnumCompareResult.eCmpResDifferent;

			return EnumCompareResult.eCmpResEqual;
		}
		




		#region [ Serialization-related code ]

		//*******************************************************************
		//*******************************************************************
		//*******************************************************************

		protected DataAnalyticalModelWall(SerializationInfo info, StreamingContext ctx) : base(info, ctx)
		{
			// retrieve the class version used during the serialization.
			// NOTE: in this implementation we ignore the class version.
			int ver = (int)info.GetValue("DAnalytModelWall.ver", typeof(Int32));

			// GetValue throws a SerializationException when the key is absent. The key must stay
			// equal to the one written in GetObjectData.
			singleWallArrayList = (List<SingleSolid>)info.GetValue("singleSolidArr", typeof(List<SingleSolid>));
		}

		/************************************************/
		public override void GetObjectData(SerializationInfo info, StreamingContext ctx)
		{
			base.GetObjectData(info, ctx);

			info.AddValue("DAnalytModelWall.ver", CurrentVersion);

			info.AddValue("singleSolidArr", singleWallArrayList, typeof(List<SingleSolid>));
		}

		//*******************************************************************
		//*******************************************************************
		//*******************************************************************
		#endregion [ Serialization-related code ]

		internal DataAnalyticalModelWall(DataAnalyticalModelWall src)
			: base(src)
		{
			// This is a shallow copy, in the same way as the floor copy constructor.
			this.singleWallArrayList = new List<SingleSolid>();
			this.singleWallArrayList.AddRange(src.singleWallArrayList);
		}


	}
	// END OF [ class DataAnalyticalModelWall ]
}


namespace REX.ModelSynch.Data
{
	[Serializable]
	public class SingleSolid : ISerializable
	{
		/// <summary>
		/// This is an instance field, unlike the static version fields elsewhere, but it is still
		/// written as "SingleSolid.ver".
		/// </summary>
		private int CurrentVersion = 1;

		/// <summary>
		/// Field initializers run in every constructor, including the serialization one, and there
		/// they are then replaced by the stored values.
		/// </summary>
		public DataCurveArray					curveArray = new DataCurveArray();
		public List<DataCurveArray>				holesCurveArrayList = new List<DataCurveArray>();

		public SingleSolid()
		{
		}



		#region [ Serialization-related code ]

		// We need to provide a special constructor for this class so we will be able to restore it later on
		protected SingleSolid(SerializationInfo info, StreamingContext ctx)
		{
			// retrieve the class version used during the serialization.
			// NOTE: in this implementation we ignore the class version.
			int ver = (int)info.GetValue("SingleSolid.ver", typeof(Int32));
			// The version is read only so that the key check passes. The curve data is restored by
			// key, so the order of the GetValue calls does not matter.
			curveArray = (DataCurveArray)info.GetValue("DCurveArr", typeof(DataCurveArray));
			holesCurveArrayList = (List<DataCurveArray>)info.GetValue("holesCurveArr", typeof(List<DataCurveArray>));
		}

		/************************************************/
		// We need to provide a special serialization function
		// DO NOT forget that the label should be 'right' (!!) since this is the way we will access them from
		// within the special constructor (see above)
		//      Otherwise, we will get an exception - DO NOT FORGET DO NOT FORGET DO NOT FORGET !!
		public void GetObjectData(SerializationInfo info, StreamingContext ctx)
		{
			// Renaming any of these three keys breaks reading previously saved streams.
			info.AddValue("SingleSolid.ver", CurrentVersion);
			info.AddValue("DCurveArr", curveArray, typeof(DataCurveArray));
			info.AddValue("holesCurveArr", holesCurveArrayList, typeof(List<DataCurveArray>));
		}
		#endregion [ Serialization-related code ]

	}
	// END OF [ class SingleSolid ]
}
