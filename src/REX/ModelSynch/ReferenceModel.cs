/*
 * Holds a reference building model as separate lists of levels, family instances, floors, walls,
 * floor types, wall types, openings and groups, and serializes each list under its own key. The
 * Add overloads, indexed getters and size methods give callers direct access to the lists.
 * UniqueId lookups scan them linearly. Clone methods append a marked copy of a source element, and
 * Copy methods swap a fresh clone in place of an existing target. MergeLevels collapses levels at
 * near-equal elevations and repoints element level data to the survivors. The nested iterators
 * walk the live lists by an index, so changes to the model made during a walk show up in later
 * steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

using REX.ModelSynch.Data;
using REX.ModelSynch.Model;

namespace REX.ModelSynch
{
	#region class ReferenceModel
	[Serializable]
    public class ReferenceModel : ISerializable 
	{
		/// <summary>
		/// Family instances come first in the combined order that ModelElementIterator walks.
		/// </summary>
		private  List<RefFamilyInstance>		famInstArr = new List<RefFamilyInstance>();
		/// <summary>
		/// Getter and setter hand over the list object itself; assigning replaces the list that
		/// every level method, MergeLevels and ModelLevelIterator use.
		/// </summary>
		public   List<RefLevel>					LevelArr
		{
			get { return m_LevelArr; }
			set { m_LevelArr = value; }
		}
		private  List<RefLevel>					m_LevelArr = new List<RefLevel>();
		private	 List<RefFloor>					floorArr = new List<RefFloor>();
		private	 List<RefWall>					wallArr = new List<RefWall>();

		private	 List<DataFloorType>			floorTypeArr = new List<DataFloorType>();
		private	 List<DataWallType>				wallTypeArr = new List<DataWallType>();
		private	 List<RefOpening>				openingArr = new List<RefOpening>();
		private	 List<RefGroup>					groupArr = new List<RefGroup>();
		private   int CurrentVersion = 1;

		public ReferenceModel()
		{}

		/// <summary>
		/// Each list is replaced wholesale by the deserialized one, and the keys must match those
		/// written in GetObjectData.
		/// </summary>
		protected ReferenceModel(SerializationInfo info, StreamingContext ctx)
		{
			int ver = (int)info.GetValue("RefModel.ver", typeof(int));

			m_LevelArr	= (List<RefLevel>)info.GetValue("Levels", typeof(List<RefLevel>));
			famInstArr	= (List<RefFamilyInstance>)info.GetValue("FamilyInstances", typeof(List<RefFamilyInstance>));

			floorArr		= (List<RefFloor>)info.GetValue("FloorArr", typeof(List<RefFloor>));
			wallArr		= (List<RefWall>)info.GetValue("WallArr", typeof(List<RefWall>));

			floorTypeArr	= (List<DataFloorType>)info.GetValue("FloorTypeArr", typeof(List<DataFloorType>));
			wallTypeArr	= (List<DataWallType>)info.GetValue("WallTypeArr", typeof(List<DataWallType>));
			openingArr		= (List<RefOpening>)info.GetValue("OpeningArr", typeof(List<RefOpening>));
			groupArr		= (List<RefGroup>)info.GetValue("GroupArr", typeof(List<RefGroup>));
		}

		public virtual void GetObjectData(SerializationInfo info, StreamingContext ctx)
		{
			info.AddValue("RefModel.ver", CurrentVersion);

			info.AddValue("Levels", m_LevelArr);
			info.AddValue("FamilyInstances", famInstArr);

            info.AddValue("FloorArr", floorArr);
            info.AddValue("WallArr", wallArr);

			info.AddValue("FloorTypeArr", floorTypeArr);
			info.AddValue("WallTypeArr", wallTypeArr);
			info.AddValue("OpeningArr", openingArr);
			info.AddValue("GroupArr", groupArr);
		}

		/// <summary>
		/// The overload is chosen by the argument's static type; nothing checks for duplicates, so
		/// adding the same object twice stores it twice.
		/// </summary>
		public void Add(RefLevel lev)
		{ m_LevelArr.Add(lev); }

		public void Add(RefFamilyInstance fi)
		{ famInstArr.Add(fi); }

		public void Add(RefFloor floor)
		{ floorArr.Add(floor); }

		public void Add(DataFloorType ft)
		{ floorTypeArr.Add(ft); }

		public void Add(RefWall wall)
		{ wallArr.Add(wall); }
		
		public void Add(DataWallType wt)
		{ wallTypeArr.Add(wt); }
		
		public void Add(RefOpening op)
		{ openingArr.Add(op); }

		public void Add(RefGroup gr)
		{ groupArr.Add(gr); }

		/// <summary>
		/// Indexed getters pass the index straight to List, so an index below zero or at or past
		/// Count throws ArgumentOutOfRangeException.
		/// </summary>
		public RefFamilyInstance GetFamInstance(int ind)
		{ return famInstArr[ind]; }

		public RefLevel GetLevel(int ind)
		{ return m_LevelArr[ind]; }

		public RefFloor GetFloor(int ind)
		{ return floorArr[ind];}

		public DataFloorType GetFloorType(int ind)
		{ return floorTypeArr[ind];}

		public RefWall GetWall(int ind)
		{ return wallArr[ind];}

		public DataWallType GetWallType(int ind)
		{ return wallTypeArr[ind];}

		public RefOpening GetOpening(int ind)
		{ return openingArr[ind]; }

		public RefGroup GetGroup(int ind)
		{ return groupArr[ind]; }

		public int SizeFamInst()
		{ return famInstArr.Count; }

		public int SizeLevel()
		{ return m_LevelArr.Count; }

		public int SizeFloor()
		{ return floorArr.Count; }

		public int SizeWall()
		{ return wallArr.Count; }

		public int SizeFloorType()
		{ return floorTypeArr.Count; }

		public int SizeWallType()
		{ return wallTypeArr.Count; }

		public int SizeOpenings()
		{ return openingArr.Count; }

		public int SizeGroups()
		{ return groupArr.Count; }

		/// <summary>
		/// Returns the index of the first floor type whose name and foundation flag both match, or
		/// -1. Example: looking up "Slab" with isFundation false skips a stored "Slab" marked as a
		/// foundation.
		/// </summary>
		public int CheckExistFloorType(string ftname, bool isFundation)
		{
			for ( int i = 0; i < floorTypeArr.Count; i++ )
			{
				if ( ftname==floorTypeArr[i].name && isFundation == floorTypeArr[i].IsFundation)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Matches on name only and returns the first index found, or -1.
		/// </summary>
		public int CheckExistWallType(string wtname)
		{
			for ( int i = 0; i < wallTypeArr.Count; i++ )
			{
				if ( wtname == wallTypeArr[i].name)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Linear scan that returns the first instance whose UnId reports equality, or null when
		/// none does.
		/// </summary>
		public RefFamilyInstance GetFamInsFromUnId(UniqueId uid)
		{
			for ( int i = 0; i<famInstArr.Count; i++)
			{
				if (famInstArr[i].UnId.IsEqual(uid) )
					return famInstArr[i];
			}
			return null;
		}

		public RefFloor GetFloorFromUnId(UniqueId uid)
		{
			for ( int i = 0; i<floorArr.Count; i++)
			{
				if (floorArr[i].UnId.IsEqual(uid) )
					return floorArr[i];
			}
			return null;
		}

		public RefWall GetWallFromUnId(UniqueId uid)
		{
			for ( int i = 0; i<wallArr.Count; i++)
			{
				if (wallArr[i].UnId.IsEqual(uid) )
					return wallArr[i];
			}
			return null;
		}

		int FamilyInstanceCount()
		{ return famInstArr.Count; }

		/// <summary>
		/// Used by ModelElementIterator; an out-of-range index is swallowed here and yields null
		/// instead of an exception.
		/// </summary>
		ModelElementBase GetFamilyInstance(int idx)
		{
			ModelElementBase Result = null;
			try		{ Result = famInstArr[idx]; }
			catch (Exception)	{ }
			return Result;
		}

		/// <summary>
		/// Searches family instances, then floors, then walls, and the first hit wins. Levels,
		/// openings and groups are not searched.
		/// </summary>
		public RefElementBase GetElemFromUnId(UniqueId uid)
		{
			RefElementBase refEl = GetFamInsFromUnId(uid);
			if ( refEl != null )
				return refEl;
			refEl = GetFloorFromUnId(uid);
			if ( refEl != null )
				return refEl;
			refEl = GetWallFromUnId(uid);
			if ( refEl != null )
				return refEl;
			return null;
		}

		/// <summary>
		/// Only an object whose runtime type is exactly RefLevel is cloned; anything else returns
		/// null and leaves the model unchanged. The clone is flagged Mark4Create and appended to
		/// the level list.
		/// </summary>
		internal ModelElementBase CloneModelLevel(ModelElementBase SrcLevel	)
		{
			System.Type t = SrcLevel.GetType();
			if ( t == typeof(RefLevel) )
			{
				RefLevel createdLevel = SrcLevel.MakeClone() as RefLevel;
				createdLevel.Mark4Create = true;
				this.Add(createdLevel);
				return createdLevel;
			}

			return null;
		}

		internal ModelElementBase CloneModelOpening(ModelElementBase SrcOpening)
		{
			System.Type t = SrcOpening.GetType();
			if ( t == typeof(RefOpening) )
			{
				RefOpening createdOpening = SrcOpening.MakeClone() as RefOpening;
				createdOpening.Mark4Create = true;
				this.Add(createdOpening);
				return createdOpening;
			}
			return null;
		}

		/// <summary>
		/// Family instances are matched with IsSubclassOf, so only derived types pass and an object
		/// of exactly RefFamilyInstance falls through. Floors and walls need an exact type match.
		/// Each accepted clone is flagged Mark4Create and appended to its list.
		/// </summary>
		internal ModelElementBase CloneModelElement(ModelElementBase SrcElem)
		{
			System.Type t = SrcElem.GetType();
			if ( t.IsSubclassOf(typeof(RefFamilyInstance)))
			{
				RefFamilyInstance createdFamInst = SrcElem.MakeClone() as RefFamilyInstance;
				createdFamInst.Mark4Create = true;
				this.Add(createdFamInst);
				return createdFamInst;
			}
			if ( t == typeof(RefFloor) )
			{
				RefFloor createdFloor = SrcElem.MakeClone() as RefFloor;
				createdFloor.Mark4Create = true;
				this.Add(createdFloor);
				return createdFloor;
			}
			if ( t == typeof(RefWall) )
			{
				RefWall createdWall = SrcElem.MakeClone() as RefWall;
				createdWall.Mark4Create = true;
				this.Add(createdWall);
				return createdWall;
			}

			return null;
		}

		internal ModelElementBase CloneModelGroup(ModelElementBase SrcGroup)
		{
			System.Type t = SrcGroup.GetType();
			if ( t == typeof(RefGroup) )
			{
				RefGroup createdGroup = SrcGroup.MakeClone() as RefGroup;
				createdGroup.Mark4Create = true;
				this.Add(createdGroup);
				return createdGroup;
			}
			return null;
		}
		
		/// <summary>
		/// The clone takes the target's UniqueId and replaces the target in the level list by
		/// reference. If the target is not in the list, the copy is still returned but not stored.
		/// </summary>
		internal ModelElementBase CopyModelLevel(ModelElementBase SrcLevel, ModelElementBase TargetLevel	)
		{
			System.Type t = SrcLevel.GetType();
			if ( t == typeof(RefLevel) )
			{
				RefLevel CopiedLevel = SrcLevel.MakeClone() as RefLevel;
				CopiedLevel.UpdateLevels = true;
				CopiedLevel.UnId = TargetLevel.GetUniqueId();
				for(int i=0;i<m_LevelArr.Count;++i )
				{
					if( m_LevelArr[i] == TargetLevel )
					{
						m_LevelArr[i] = CopiedLevel;
						break;
					}
				}
				return CopiedLevel;
			}
			return null;
		}

		/// <summary>
		/// Unlike the level and element variants, the clone keeps whatever UnId MakeClone gives it
		/// rather than the target's.
		/// </summary>
		internal ModelElementBase CopyModelOpening(ModelElementBase SrcOpening, ModelElementBase TargetOpening	)
		{
			System.Type t = SrcOpening.GetType();
			if ( t == typeof(RefOpening ) )
			{
				RefOpening CopiedOpening = SrcOpening.MakeClone() as RefOpening;
				CopiedOpening.UpdateLevels = true;
				for(int i=0;i<openingArr.Count;++i )
				{
					if( openingArr[i] == TargetOpening )
					{
						openingArr[i] = CopiedOpening;
						break;
					}
				}
				return CopiedOpening;
			}
			return null;
		}
		/// <summary>
		/// Update flags are set only for the differences listed in DiffList; the list is read and
		/// not reassigned. Each branch gives the clone the target's UniqueId and replaces the
		/// target by reference, as in CopyModelLevel.
		/// </summary>
		internal ModelElementBase CopyModelElement(ModelElementBase SrcElem, ModelElementBase TargetElem, ref List<EnumDiff> DiffList)
		{
			System.Type t = SrcElem.GetType();
			if ( t.IsSubclassOf(typeof(RefFamilyInstance)))
			{
				RefFamilyInstance CopiedFamInst = SrcElem.MakeClone() as RefFamilyInstance;

				if ( DiffList.Contains( EnumDiff.eDiffLevels ) )
					CopiedFamInst.UpdateLevels = true;
				if ( DiffList.Contains( EnumDiff.eDiffMaterial ) )
					CopiedFamInst.UpdateMaterial = true;
				if ( DiffList.Contains( EnumDiff.eDiffSection ) )
					CopiedFamInst.UpdateSection = true;

				CopiedFamInst.UnId = TargetElem.GetUniqueId();

				for(int i=0;i<famInstArr.Count;++i )
				{
					if( famInstArr[i] == TargetElem )
					{
						famInstArr[i] = CopiedFamInst;
						break;
					}
				}
				return CopiedFamInst;
			}
			if ( t == typeof(RefFloor) )
			{
				RefFloor CopiedFloor = SrcElem.MakeClone() as RefFloor;

				if ( DiffList.Contains( EnumDiff.eDiffLevels ) )
					CopiedFloor.UpdateLevels = true;
				if ( DiffList.Contains( EnumDiff.eDiffMaterial ) )
					CopiedFloor.UpdateMaterial = true;
				if ( DiffList.Contains( EnumDiff.eDiffSection ) )
					CopiedFloor.UpdateSection = true;

				CopiedFloor.UnId = TargetElem.GetUniqueId();

				for(int i=0;i<floorArr.Count;++i )
				{
					if( floorArr[i] == TargetElem )
					{
						floorArr[i] = CopiedFloor;
						break;
					}
				}
				return CopiedFloor;
			}
			if ( t == typeof(RefWall) )
			{
				RefWall CopiedWall = SrcElem.MakeClone() as RefWall;

				if ( DiffList.Contains( EnumDiff.eDiffLevels ) )
					CopiedWall.UpdateLevels = true;
				if ( DiffList.Contains( EnumDiff.eDiffMaterial ) )
					CopiedWall.UpdateMaterial = true;
				if ( DiffList.Contains( EnumDiff.eDiffSection ) )
					CopiedWall.UpdateSection = true;

				CopiedWall.UnId = TargetElem.GetUniqueId();

				for(int i=0;i<wallArr.Count;++i )
				{
					if( wallArr[i] == TargetElem )
					{
						wallArr[i] = CopiedWall;
						break;
					}
				}
				return CopiedWall;
			}

			return null;
		}
		/// <summary>
		/// Example: levels A at 3.0, B at 3.00005 and C at 6.0. B is mapped to A, is skipped when
		/// the outer loop reaches it, has every reference redirected to A, and is finally removed.
		/// The tolerance is an absolute 0.0001 on m_elevation.
		/// </summary>
		internal void MergeLevels()
		{
			System.Collections.Hashtable commonLevels = new Hashtable();
			for (int i = 0; i < m_LevelArr.Count; ++i)
			{
				if (commonLevels.ContainsKey(m_LevelArr[i]))
					continue;

				for (int k = i + 1; k < m_LevelArr.Count; ++k)
				{
					double dif = Math.Abs(m_LevelArr[i].m_elevation - m_LevelArr[k].m_elevation);
					// A level within tolerance of two kept levels stays mapped to the first one.
					if (dif < 0.0001 && !commonLevels.ContainsKey(m_LevelArr[k]))
					{
						// Levels are used as Hashtable keys by reference.
						commonLevels.Add(m_LevelArr[k], m_LevelArr[i]);
					}
				}
			}

			if (commonLevels.Count > 0)
			{
				// Only family instances, walls and floors are repointed; level references held by
				// openings or groups are not touched.
				foreach (RefFamilyInstance fam in famInstArr)
				{
					List<DataLevel> levDataArr = fam.GetLevelData();
					for (int i = 0; i < levDataArr.Count; ++i)
					{
						if (levDataArr[i].LevelRef != null)
						{
							if (commonLevels.ContainsKey(levDataArr[i].LevelRef))
							{
								levDataArr[i].LevelRef = (RefLevel)commonLevels[levDataArr[i].LevelRef];
							}
						}
					}
				}

				foreach (RefWall wall in wallArr)
				{
					List<DataLevel> levDataArr = wall.GetLevelData();
					for (int i = 0; i < levDataArr.Count; ++i)
					{
						if (levDataArr[i].LevelRef != null)
						{
							if (commonLevels.ContainsKey(levDataArr[i].LevelRef))
							{
								levDataArr[i].LevelRef = (RefLevel)commonLevels[levDataArr[i].LevelRef];
							}
						}
					}
				}

				foreach (RefFloor floor in floorArr)
				{
					List<DataLevel> levDataArr = floor.GetLevelData();
					for (int i = 0; i < levDataArr.Count; ++i)
					{
						if (levDataArr[i].LevelRef != null)
						{
							if (commonLevels.ContainsKey(levDataArr[i].LevelRef))
							{
								levDataArr[i].LevelRef = (RefLevel)commonLevels[levDataArr[i].LevelRef];
							}
						}
					}
				}
			}

			// Removal runs after all repointing, so the map keys remain valid while the data is
			// rewired.
			foreach (object k in commonLevels.Keys)
			{
				RefLevel obsoleteLevel = (RefLevel)k;
				m_LevelArr.Remove(obsoleteLevel);
            }
		}

		internal ModelElementIterator GetElementIterator()
		{ return new ModelElementIterator(this); }

		/// <summary>
		/// Returns the iterator positioned on the match so the caller can read Current or continue
		/// from there; returns null when the walk ends without a match.
		/// </summary>
		internal ModelElementIterator Find(UniqueId id)
		{
			ModelElementIterator it = new ModelElementIterator(this);
			while ( it.Current != null )
			{
				if( it.Current.GetUniqueId().IsEqual(id) )
					return it;
				it.MoveNext();
			}
			return null;
		}

		internal ModelLevelIterator GetLevelIterator()
		{ return new ModelLevelIterator(this); }

		internal ModelLevelIterator FindLevel(UniqueId id)
		{
			ModelLevelIterator it = new ModelLevelIterator(this);
			while ( it.Current != null )
			{
				if( it.Current.GetUniqueId().IsEqual(id) )
					return it;
				it.MoveNext();
			}
			return null;
		}

		internal ModelOpeningIterator GetOpeningIterator()
		{ return new ModelOpeningIterator(this); }

		internal ModelOpeningIterator FindOpening(UniqueId id)
		{
			ModelOpeningIterator it = new ModelOpeningIterator(this);
			while ( it.Current != null )
			{
				if( it.Current.GetUniqueId().IsEqual(id) )
					return it;
				it.MoveNext();
			}
			return null;
		}

		internal ModelGroupIterator GetGroupIterator()
		{ return new ModelGroupIterator(this); }

		internal ModelGroupIterator FindGroup(UniqueId id)
		{
			ModelGroupIterator it = new ModelGroupIterator(this);
			while ( it.Current != null )
			{
				if( it.Current.GetUniqueId().IsEqual(id) )
					return it;
				it.MoveNext();
			}
			return null;
		}


		#region class ModelElementIterator
		/// <summary>
		/// Treats family instances, floors and walls as one sequence through a single index.
		/// Example: with 2 instances, 3 floors and 1 wall, index 4 gives floorArr[2], index 5 gives
		/// wallArr[0], and index 6 gives null.
		/// </summary>
		internal class ModelElementIterator
		{
			ReferenceModel ModelRef = null;
			int CurrentIndex = 0;

			public ModelElementIterator(ReferenceModel model)
			{
				ModelRef = model;
			}

			internal ModelElementBase Current
			{ get {
					// Counts are re-read on every access, so adding or replacing elements between
					// steps changes what the current index points to.
					int FamilyInstanceCount	= ModelRef.famInstArr.Count;
					int FloorCount			= ModelRef.floorArr.Count;
					int WallCount			= ModelRef.wallArr.Count;

					if( CurrentIndex < FamilyInstanceCount )
						return ModelRef.GetFamilyInstance(CurrentIndex);

					if( CurrentIndex < FamilyInstanceCount + FloorCount )
						return ModelRef.floorArr[CurrentIndex - FamilyInstanceCount];

					if( CurrentIndex < FamilyInstanceCount + FloorCount + WallCount )
						return ModelRef.wallArr[CurrentIndex - FamilyInstanceCount - FloorCount];
					
					return null;
				} 
			}

			/// <summary>
			/// No bound check; stepping past the end just makes Current return null.
			/// </summary>
			internal void MoveNext()
			{ CurrentIndex++; }

			internal void Reset()
			{ CurrentIndex = 0; }
		}
		#endregion // class ModelElementIterator

		#region class ModelLevelIterator
		internal class ModelLevelIterator
		{
			ReferenceModel ModelRef = null;
			int CurrentIndex = 0;

			public ModelLevelIterator(ReferenceModel model)
			{
				ModelRef = model;
			}

			/// <summary>
			/// An out-of-range index is caught and returned as null to mark the end. A null entry
			/// stored in the list therefore also stops loops that end on a null Current, such as
			/// FindLevel.
			/// </summary>
			internal ModelElementBase Current
			{
				get 
				{
					try {
						return ModelRef.GetLevel(CurrentIndex);
					} catch(Exception) {
						return null;
					}
				} 
			}

			internal void MoveNext()
			{ CurrentIndex++; }

			internal void Reset()
			{ CurrentIndex = 0; }
		}
		#endregion // class ModelLevelIterator

		#region class ModelOpeningIterator
		/// <summary>
		/// Same index-and-null-at-end pattern as ModelLevelIterator, over the opening list.
		/// </summary>
		internal class ModelOpeningIterator
		{
			ReferenceModel ModelRef = null;
			int CurrentIndex = 0;

			public ModelOpeningIterator(ReferenceModel model)
			{
				ModelRef = model;
			}

			internal ModelElementBase Current
			{
				get 
				{
					try {
						return ModelRef.GetOpening(CurrentIndex);
					} catch(Exception) {
						return null;
					}
				} 
			}

			internal void MoveNext()
			{ CurrentIndex++; }

			internal void Reset()
			{ CurrentIndex = 0; }
		}
		#endregion // class ModelOpeningIterator

		#region class ModelGroupIterator
		/// <summary>
		/// Same index-and-null-at-end pattern as ModelLevelIterator, over the group list; FindGroup
		/// relies on the null to stop.
		/// </summary>
		internal class ModelGroupIterator
		{
			ReferenceModel ModelRef = null;
			int CurrentIndex = 0;

			public ModelGroupIterator(ReferenceModel model)
			{
				ModelRef = model;
			}

			internal ModelElementBase Current
			{
				get 
				{
					try {
						return ModelRef.GetGroup(CurrentIndex);
					} catch(Exception) {
						return null;
					}
				} 
			}

			internal void MoveNext()
			{ CurrentIndex++; }

			internal void Reset()
			{ CurrentIndex = 0; }
		}
		#endregion // class ModelGroupIterator
	}
	#endregion // class ReferenceModel
}
