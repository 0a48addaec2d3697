/*
 * A beam family instance that holds a base level, a location curve, a section rotation, start and
 * end offsets, vertical and horizontal justifications, extensions and a mirror flag. Serialization
 * is chained to the base class. MakeClone builds a copy through the copy constructor, which gives
 * the clone new level, location and justification objects. Compare uses only the base class
 * comparison. CompareAttribute handles levels and location itself and passes every other attribute
 * to the base class.
 */
using System;
using System.Collections.Generic;
using REX.ModelSynch.Data;
namespace REX.ModelSynch.Model
{
    [Serializable()]
    public class RefBeam : RefFamilyInstance
    {
        public DataLevel baseLevel;
        public DataLocationCurve location;
        public double sectRotation;
        public double startOffset ;
        public double endOffset ;
        public Justyfication justV;
        public Justyfication justH;
        public double startExt;
        public double endExt;
        #region constants
        /// <summary>
        /// This value is written under the key "Beam.ver" next to the base class's own entries.
        /// </summary>
        int CurrentVersion = 1;
        #endregion
        /// <summary>
        /// The mirror flag starts false. It is serialized under "isMirrored" and carried over by
        /// the copy constructor.
        /// </summary>
        public bool isMirrored = false;
        /// <summary>
        /// Constructor
        /// </summary>
        public RefBeam()
            : base(EStructuralType.Beam)
        {
            location = new DataLocationCurve();
            // A new beam's location starts as a straight SynLine. All numeric fields start at
            // zero.
            location.curve = new SynLine();

            baseLevel = new DataLevel();
            sectRotation = 0;

            startOffset = 0;
            endOffset = 0;

            justV = new Justyfication();
            justH = new Justyfication();

            startExt = 0;
            endExt = 0;
        }
        #region ISerializable Members
        ///<summary>
        /// Do not use this funciton, this is for Serialization
        ///</summary>
        protected RefBeam(System.Runtime.Serialization.SerializationInfo info,
                System.Runtime.Serialization.StreamingContext ctx)
            : base(info, ctx)
        {
            // The base class has already read its entries through base(info, ctx). Every key here
            // must exist in the stream, so data written without one of them, such as "isMirrored",
            // throws.
            int ver = (int)info.GetValue("Beam.ver", typeof(int));
            this.baseLevel = (DataLevel)info.GetValue("baselevel", typeof(DataLevel));
            this.location = (DataLocationCurve)info.GetValue("loc", typeof(DataLocationCurve));
            this.sectRotation = (double)info.GetValue("secrot", typeof(double));
            this.startOffset = (double)info.GetValue("stoff", typeof(double));
            this.endOffset = (double)info.GetValue("endoff", typeof(double));
            this.justH = (Justyfication)info.GetValue("jstHor", typeof(Justyfication));
            this.justV = (Justyfication)info.GetValue("jstVer", typeof(Justyfication));
            this.startExt = (double)info.GetValue("stext", typeof(double));
            this.endExt = (double)info.GetValue("endExt", typeof(double));
            this.isMirrored = (bool)info.GetValue("isMirrored", typeof(bool));
        }

        ///<summary>
        /// Do not use this funciton, this is for Serialization
        ///</summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
                        System.Runtime.Serialization.StreamingContext ctx)
        {
            // The base class adds its entries to the same SerializationInfo. AddValue throws on a
            // duplicate name, so the beam's keys must stay different from the base class's keys.
            base.GetObjectData(info, ctx);

            info.AddValue("Beam.ver", CurrentVersion);

            info.AddValue("baselevel", baseLevel);
            info.AddValue("loc", location);
            info.AddValue("secrot", sectRotation);
            info.AddValue("stoff", startOffset);
            info.AddValue("endoff", endOffset);
            info.AddValue("jstHor", justH);
            info.AddValue("jstVer", justV);
            info.AddValue("stext", startExt);
            info.AddValue("endExt", endExt);
            info.AddValue("isMirrored", isMirrored);
        }

        #endregion
        /// <summary>
        /// Copying constructor
        /// </summary>
        /// <param name="src">REXBeam object source</param>
        public RefBeam(RefBeam src) : base(src)
        {
            // The level, location and both justifications are rebuilt through their own copy
            // constructors, so the clone holds separate objects. The numeric and bool fields are
            // plain value copies.
            baseLevel = new DataLevel(src.baseLevel);
            location = new DataLocationCurve(src.location);
            sectRotation = src.sectRotation;

            startOffset = src.startOffset;
            endOffset = src.endOffset;

            justV = new Justyfication(src.justV);
            justH = new Justyfication(src.justH);

            startExt = src.startExt;
            endExt = src.endExt;
            isMirrored = src.isMirrored;
        }
        public override ModelElementBase MakeClone()
        {
            // Cloning goes entirely through the copy constructor, so a field added to the beam
            // must also be copied there.
            RefBeam clone = new RefBeam(this);

            return clone;
        }
        /// <summary>
        /// Compares the REXBeam object with another (this one, for compatibility with previous projects)
        /// </summary>
        /// <param name="other">Another REXBeam object</param>
        /// <param name="DiffList">List of differences</param>
        /// <returns>True if objects are equal, False otherwise</returns>
        public override EnumCompareResult Compare(ModelElementBase other, ref List<EnumDiff> DiffList)
        {
            // The beam-specific fields play no part here; only the base class adds entries to
            // DiffList. DiffList is not cleared first, so a caller that passes a list with one
            // existing entry gets eCmpResDifferent even when nothing else differs.
            base.Compare(other, ref DiffList);
            return (DiffList.Count == 0) ? EnumCompareResult.eCmpResEqual : EnumCompareResult.eCmpResDifferent;
        }
        /// <summary>
        /// Gets levels
        /// </summary>
        /// <returns>Levels</returns>
        /// <seealso>RefElementBase.GetLevelData</seealso>
        public override List<DataLevel> GetLevelData()
        {
            List<DataLevel> lvls = new List<DataLevel>();
            // The list always holds exactly one entry. That entry is the beam's own baseLevel
            // object, not a copy.
            lvls.Add(this.baseLevel);
            return lvls;
        }

        /// <summary>
        /// Compares the REXBeam object with another one attribute-wise
        /// </summary>
        /// <param name="other">Another REXBeam object</param>
        /// <param name="attr">Attribute type</param>
        /// <returns>Attribute comparison result</returns>
        /// <seealso>Definition.EnumAttributeType</seealso>
        public override EnumCompareResult CompareAttribute(IModelElement other, EnumAttributeType attr)
        {
            // The 'as' cast yields null when 'other' is null or is not a RefBeam, and that case
            // returns eCmpResNotCompared. Levels are compared through baseLevel and location
            // through the location curve. Every other attribute goes to the base class.
            RefBeam clone = other as RefBeam;
            if (clone != null)
            {
                switch (attr)
                {
                    case EnumAttributeType.eAttrLevels:
                        return this.baseLevel.Compare(clone.baseLevel);
                    case EnumAttributeType.eAttrLocation:
                        return this.location.Compare(clone.location);
                        
                        
                    default:
                        return base.CompareAttribute(other, attr);
                }
            }
            else
                return EnumCompareResult.eCmpResNotCompared;


        }

        public override String ToText()
        {
            // The text consists of the location's text alone.
            String res = location.ToText();
            return res;
        }
    }
}
