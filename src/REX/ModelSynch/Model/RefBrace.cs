/*
 * A brace in the reference model, holding a reference level, start and end attachment levels, a
 * curve location, section rotation, end extensions and attachment elevations. Serialization writes
 * the base data first and then these fields under short keys plus "Brace.ver". MakeClone builds an
 * independent copy through the private copy constructor. Compare takes its answer from the diff
 * list the base comparison works on, and GetLevelData hands out the three levels in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using System.Windows.Forms;


namespace REX.ModelSynch.Model
{
    [Serializable]
    public class RefBrace : RefFamilyInstance
    {
        /// <summary>
        /// Saved as "Brace.ver" with every object.
        /// </summary>
        private static int CurrentVersion = 1;
        public Data.DataLevel referenceLevel;
        public Data.DataLevel StartAttLevRef;
        public Data.DataLevel EndAttLevRef;
        public Data.DataLocation location;
        public double sectRotation;
        public double startExt;
        public double endExt;
        public double startAttElev;
        public double endAttElev;

        public RefBrace()
            : base(EStructuralType.Brace)
        {
            referenceLevel = new Data.DataLevel();
            StartAttLevRef = new Data.DataLevel();
            EndAttLevRef = new Data.DataLevel();
            // The location must stay a DataLocationCurve, because the copy constructor casts it to
            // that type.
            location = new Data.DataLocationCurve();
            // The extensions and attachment elevations keep their default of 0.0.
            sectRotation = 0.0;
        }
        protected RefBrace(SerializationInfo info, StreamingContext ctx)
            : base(info, ctx)
        {
            // The base data is read first, matching the order in GetObjectData, and every key here
            // must equal the one written there.
            int ver = (int)info.GetValue("Brace.ver", typeof(int));
            referenceLevel = (Data.DataLevel)info.GetValue("reflevel", typeof(Data.DataLevel));
            StartAttLevRef = (Data.DataLevel)info.GetValue("stlevel", typeof(Data.DataLevel));
            EndAttLevRef = (Data.DataLevel)info.GetValue("endlevel", typeof(Data.DataLevel));
            location = (Data.DataLocation)info.GetValue("loc", typeof(Data.DataLocation));
            sectRotation = (double)info.GetValue("secrot", typeof(double));
            startExt = (double)info.GetValue("stext", typeof(double));
            endExt = (double)info.GetValue("endExt", typeof(double));
            startAttElev = (double)info.GetValue("stelev", typeof(double));
            endAttElev = (double)info.GetValue("endelev", typeof(double));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext ctx)
        {
            base.GetObjectData(info, ctx);
            info.AddValue("Brace.ver", CurrentVersion);
            info.AddValue("reflevel", referenceLevel);
            info.AddValue("stlevel", StartAttLevRef);
            info.AddValue("endlevel", EndAttLevRef);
            info.AddValue("loc", location);
            info.AddValue("secrot", sectRotation);
            info.AddValue("stext", startExt);
            info.AddValue("endExt", endExt);
            info.AddValue("stelev", startAttElev);
            info.AddValue("endelev", endAttElev);
        }

        public override ModelElementBase MakeClone()
        {
            // The private copy constructor gives the clone its own level and location objects.
            RefBrace clone = new RefBrace(this);
            return clone;
        }

        private RefBrace(RefBrace src)
            : base(src)
        {
            // New DataLevel objects are built, so that later edits to the clone's levels do not
            // reach through the references held by the source.
            referenceLevel = new Data.DataLevel(src.referenceLevel);
            StartAttLevRef = new Data.DataLevel(src.StartAttLevRef);
            EndAttLevRef = new Data.DataLevel(src.EndAttLevRef);
            location = new Data.DataLocationCurve((Data.DataLocationCurve)src.location);
            sectRotation = src.sectRotation;
            startExt = src.startExt;
            endExt = src.endExt;
            startAttElev = src.startAttElev;
            endAttElev = src.endAttElev;
        }

        public override EnumCompareResult Compare(ModelElementBase other, ref List<EnumDiff> DiffList)
        {
            // The base return value is ignored and the result comes only from DiffList. An empty
            // list gives eCmpResEqual, while any entry gives eCmpResDifferent, including one
            // already in the list before the call. For example, one eDiffSection entry makes the
            // count 1 and the result eCmpResDifferent.
            base.Compare(other, ref DiffList);
            return DiffList.Count == 0 ? EnumCompareResult.eCmpResEqual : EnumCompareResult.eCmpResDifferent;
        }

        public override List<Data.DataLevel> GetLevelData()
        {
            // A new list is built on each call, but it holds the brace's own level objects, so
            // changing an entry changes the brace.
            List<Data.DataLevel> list = new List<Data.DataLevel>();

            // The order is fixed: reference level, start level, end level.
            list.Add(referenceLevel);
            list.Add(StartAttLevRef);
            list.Add(EndAttLevRef);

            return list;
        }

    }
}
