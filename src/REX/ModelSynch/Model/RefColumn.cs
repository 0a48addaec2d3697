/*
 * Represents a column element with base and top level data, a location, a section rotation and a
 * mirrored flag. The location is a point for straight columns and a curve for slanted ones.
 * Instances come from the constructor, from the serialization constructor (which reads the keys
 * GetObjectData writes), or from MakeClone through the copy constructor. CompareAttribute compares
 * levels or location against another RefColumn and passes other attribute types to the base class.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace REX.ModelSynch.Model
{
    [Serializable()]
    public class RefColumn : RefFamilyInstance
    {
        public Data.DataLevel baseLevel;
        public Data.DataLevel topLevel;
        public Data.DataLocation location;
        public double sectRotation;
        public bool isMirrored = false;

        /// <summary>
        /// A_Slanted picks the location kind: false gives a DataLocationPoint and true a
        /// DataLocationCurve. IsSlantedColumn later recovers the choice from the location's runtime
        /// type.
        /// </summary>
        public RefColumn(bool A_Slanted) : base(EStructuralType.Column)
        {
            baseLevel = new Data.DataLevel();
            topLevel = new Data.DataLevel();

            if (A_Slanted == false)
                location = new Data.DataLocationPoint();
            else
                location = new Data.DataLocationCurve();

            sectRotation = 0;
        }


        public bool IsSlantedColumn()
        {
            if (location is Data.DataLocationPoint)
                return false;
            else if (location is Data.DataLocationCurve)
                return true;
            // Reached when location is null or is another DataLocation subtype, so such a column
            // counts as not slanted.
            return false;
        }


        protected RefColumn(SerializationInfo info, StreamingContext ctx)
            : base(info, ctx)
        {
            int version = (int)info.GetValue("Column.ver", typeof(int));

            baseLevel = (Data.DataLevel)info.GetValue("baselevel", typeof(Data.DataLevel));
            topLevel = (Data.DataLevel)info.GetValue("toplevel", typeof(Data.DataLevel));
            location = (Data.DataLocation)info.GetValue("loc", typeof(Data.DataLocation));
            sectRotation = (double)info.GetValue("sectRot", typeof(double));
            isMirrored = (bool)info.GetValue("isMirrored", typeof(bool));
        }

        private static int CurrentVersion = 1;

        /// <summary>
        /// Base data is written first, then the column keys; their names and types must stay in
        /// step with the serialization constructor.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext ctx)
        {
            base.GetObjectData(info, ctx);
            info.AddValue("Column.ver", CurrentVersion);

            info.AddValue("baselevel", baseLevel);
            info.AddValue("toplevel", topLevel);
            info.AddValue("loc", location);
            info.AddValue("sectRot", sectRotation);
            info.AddValue("isMirrored", isMirrored);
        }


        public override ModelElementBase MakeClone()
        {
            RefColumn retVal = new RefColumn(this);
            return retVal;
        }


        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="src">Source RefColumn</param>
        internal RefColumn(RefColumn src)
            : base(src)
        {
            // Each DataLevel is a new object, but its LevelRef still points at the same RefLevel
            // as the source's.
            baseLevel = new Data.DataLevel(src.baseLevel);
            topLevel = new Data.DataLevel(src.topLevel);

            // Only the two known location kinds are copied; for any other kind, including null,
            // the clone's location stays null.
            if (src.location is Data.DataLocationPoint)
            {
                location = new Data.DataLocationPoint((Data.DataLocationPoint)src.location);
            }
            else if (src.location is Data.DataLocationCurve)
            {
                location = new Data.DataLocationCurve((Data.DataLocationCurve)src.location);
            }


            sectRotation = src.sectRotation;
            isMirrored = src.isMirrored;
        }


        /// <summary>
        /// Base for comparison
        /// </summary>
        /// <param name="other">Element to compare with</param>
        /// <param name="DiffList">List collecting the differences</param>
        /// <returns>Result of comparison</returns>
        public override EnumCompareResult Compare(ModelElementBase other, ref List<EnumDiff> DiffList)
        {
            // The result depends only on the list's count after base.Compare, so entries already
            // in DiffList before the call also yield Different.
            ModelElementBase testElem = (ModelElementBase)other;
            base.Compare(testElem, ref DiffList);

            return (DiffList.Count == 0) ? EnumCompareResult.eCmpResEqual : EnumCompareResult.eCmpResDifferent;
        }


        /// <summary>
        /// Always two entries: base level first, then top level.
        /// </summary>
        public override List<Data.DataLevel> GetLevelData()
        {
            List<Data.DataLevel> retVal = new List<Data.DataLevel>();

            retVal.Add(baseLevel);
            retVal.Add(topLevel);
            return retVal;
        }


        public override EnumCompareResult CompareAttribute(IModelElement other, EnumAttributeType attr)
        {
            RefColumn otherColumn = other as RefColumn;
            if (otherColumn != null)
            {
                switch (attr)
                {
                    case EnumAttributeType.eAttrLevels:
                        // Levels are equal only for the same RefLevel object and an identical
                        // offset, so offsets 0 and 0.5 give Different. A base mismatch returns at
                        // once; otherwise the top level result is returned.
                        EnumCompareResult ecr2 = baseLevel.Compare(otherColumn.baseLevel);
                        if (ecr2 == EnumCompareResult.eCmpResDifferent) return ecr2;

                        return topLevel.Compare(otherColumn.topLevel);

                    case EnumAttributeType.eAttrLocation:
                        // Point locations are equal when rotations match exactly and the points
                        // lie under 0.001 apart. Curve locations always give NotCompared.
                        return location.Compare(otherColumn.location);

                    default:
                        return base.CompareAttribute(other, attr);
                }
            }
            // Returned when other is not a RefColumn, including when it is null.
            return EnumCompareResult.eCmpResNotCompared;
        }


        public override string ToText()
        {
            // Point locations give "(x; y; z)" with two decimals; curve locations give an empty
            // string.
            return location.ToText();
        }
    }
}
