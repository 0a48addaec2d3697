using System;
using System.Runtime.Serialization;
using REX.Common.Geometry;


namespace REX.ModelSynch.Data
{
    /// <summary>
    /// Abstract class for location synchronization
    /// </summary>
    [Serializable()]
    public abstract class DataLocation : IElementAttribute, ISerializable
    {
        /// <summary>
        /// Text represantation of location
        /// </summary>
        /// <returns>Textual form of location</returns>
        public abstract string ToText();

        /// <summary>
        /// Compare location with another one
        /// </summary>
        /// <param name="att">Interface to another location</param>
        /// <returns>Result of comparison</returns>
        public abstract EnumCompareResult Compare(IElementAttribute att);


        /// <summary>
        /// Construct a default location attribute
        /// </summary>
        public DataLocation()
        {
        }


        /// <summary>
        /// Construct a location attribute from serialized data
        /// </summary>
        /// <param name="info">Serialization info context</param>
        /// <param name="ctx">Serialization context</param>
        protected DataLocation(SerializationInfo info, StreamingContext ctx)
        {
            // Key "DLoc.ver" is written first by GetObjectData. Subclasses read their own keys
            // after the base class.
            int version = (int)info.GetValue("DLoc.ver", typeof(int));
        }
 

        private static int CurrentVersion = 1;

        /// <summary>
        /// Dump location data to a serialized form
        /// </summary>
        /// <param name="info">Serialization info context</param>
        /// <param name="ctx">Serialization context</param>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext ctx)
        {
            // Derived classes call this first and then add their own keys.
            info.AddValue("DLoc.ver", CurrentVersion);
        }


        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="src">Source location data</param>
        internal DataLocation(DataLocation src)
        {
        }
    }


    /// <summary>
    /// Point location data for synchronization
    /// </summary>
    [Serializable()]
    public class DataLocationPoint : DataLocation
    {
        public double Rotation;
        public REXxyz Point = new REXxyz();


        /// <summary>
        /// Construct point location object
        /// </summary>
        public DataLocationPoint()
        {
        }


        /// <summary>
        /// Construct point location object from serialized data
        /// </summary>
        /// <param name="info">Serialization info context</param>
        /// <param name="ctx">Serialization context</param>
        protected DataLocationPoint(SerializationInfo info, StreamingContext ctx)
            : base(info, ctx)
        {
            // Keys "DLocPoint.ver", "rot" and "pt" must match those written by GetObjectData.
            int version = (int)info.GetValue("DLocPoint.ver", typeof(int));
            Rotation = (double)info.GetValue("rot", typeof(double));
            Point = (REXxyz)info.GetValue("pt", typeof(REXxyz));
        }


        private static int CurrentVersion = 1;
 
        /// <summary>
        /// Dump point location data to a serialized form
        /// </summary>
        /// <param name="info">Serialization info context</param>
        /// <param name="ctx">Serialization context</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext ctx)
        {
            base.GetObjectData(info, ctx);
            info.AddValue("DLocPoint.ver", CurrentVersion);
            info.AddValue("rot", Rotation);
            info.AddValue("pt", Point);
        }


        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="src">Source point location data</param>
        internal DataLocationPoint(DataLocationPoint src) : base(src)
        {
            Point = new REXxyz(src.Point);
            Rotation = src.Rotation;
        }


        /// <summary>
        /// Text represantation of point location
        /// </summary>
        /// <returns>Textual form of location</returns>
        public override string ToText()
        {
            // Two decimals in the current culture, with coordinates separated by semicolons. For
            // example, (1.5; 2.00; 0.00).
            string ret = System.String.Format("({0:f2}; {1:f2}; {2:f2})", Point.x, Point.y, Point.z);
            return ret;
        }


        /// <summary>
        /// Rotation must match exactly, and the points must be less than 0.001 apart in 3D. For
        /// example, points 0.0005 apart with the same rotation are equal. A non-point attribute is
        /// always reported as different.
        /// </summary>
        public override EnumCompareResult Compare(IElementAttribute att)
        {
            DataLocationPoint pt = att as DataLocationPoint;
            if (pt != null)
            {
                if (this.Rotation == pt.Rotation)
                {
                    double dis = Math.Sqrt((this.Point.x - pt.Point.x) * (this.Point.x - pt.Point.x)
                                         + (this.Point.y - pt.Point.y) * (this.Point.y - pt.Point.y)
                                         + (this.Point.z - pt.Point.z) * (this.Point.z - pt.Point.z));

                    if (dis < 0.001)
                    {
                        return EnumCompareResult.eCmpResEqual;
                    }
                }
            }
            return EnumCompareResult.eCmpResDifferent;
        }
    }


    /// <summary>
    /// Curve location data used in synchronization
    /// </summary>
    [Serializable()]
    public class DataLocationCurve : DataLocation
    {
        /// <summary>
        /// Holds a SynLine or a SynArc. The copy constructor handles only these two types.
        /// </summary>
        public SynCurve curve;


        /// <summary>
        /// Construct curve location object
        /// </summary>
        public DataLocationCurve()
        {
        }


        /// <summary>
        /// Construct curve location object from serialized data
        /// </summary>
        /// <param name="info">Serialization info context</param>
        /// <param name="ctx">Serialization context</param>
        protected DataLocationCurve(SerializationInfo info, StreamingContext ctx)
            : base(info, ctx)
        {
            int version = (int)info.GetValue("DLocCurve.ver", typeof(int));
            // The curve is restored as its concrete type through its own serialization
            // constructor.
            curve = (SynCurve)info.GetValue("curve", typeof(SynCurve));
        }


        private static int CurrentVersion = 1;
 
        /// <summary>
        /// Dump curve location data to a serialized form
        /// </summary>
        /// <param name="info">Serialization info context</param>
        /// <param name="ctx">Serialization context</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext ctx)
        {
            base.GetObjectData(info, ctx);
            info.AddValue("DLocCurve.ver", CurrentVersion);
            info.AddValue("curve", curve);
        }


        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="src">Source curve location data</param>
        internal DataLocationCurve(DataLocationCurve src) : base(src)
        {
            // Any other curve type, or a null curve, leaves the copy's curve null.
            if (src.curve is SynLine)
                curve = new SynLine((SynLine)src.curve);
            else if (src.curve is SynArc)
                curve = new SynArc((SynArc)src.curve);
        }


        public override string ToText()
        {
            return "";
        }


        /// <summary>
        /// Curve locations are never compared, so callers receive NotCompared for every input.
        /// </summary>
        public override EnumCompareResult Compare(IElementAttribute att)
        {
            return EnumCompareResult.eCmpResNotCompared;
        }
    }
}
