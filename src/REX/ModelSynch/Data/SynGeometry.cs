using System;
using System.Runtime.Serialization;
using REX.Common.Geometry;

namespace REX.ModelSynch.Data
{
    /// <summary>
    /// Base class of curves used for synchronization
    /// </summary>
    [Serializable()]
    public abstract class SynCurve : SynGeometry
    {
        /// <summary>
        /// Always two entries: index 0 is the start point and index 1 is the end point. FirstPoint,
        /// LastPoint and the index accessors all rely on this layout.
        /// </summary>
        public REXxyz[] EndPoint = new REXxyz[2] { new REXxyz(), new REXxyz() };

        /// <summary>
        /// Construct a default curve
        /// </summary>
        public SynCurve()
        {
        }


        /// <summary>
        /// Construct a curve from serialized data
        /// </summary>
        /// <param name="info">Serialization info context</param>
        /// <param name="ctx">Serialization context</param>
        protected SynCurve(SerializationInfo info, StreamingContext ctx)
            : base(info, ctx)
        {
            // The version value is read before the end points, matching the order GetObjectData
            // writes them. The "SCurve.ver" and "endPt" keys must stay identical on both sides, or
            // links saved earlier will fail to load.
            int version = (int)info.GetValue("SCurve.ver", typeof(int));
            EndPoint = (REXxyz[])info.GetValue("endPt", typeof(REXxyz[]));
        }


        /// <summary>
        /// This is written into every saved link under "SCurve.ver". Raise it only together with a
        /// read path that still accepts older streams.
        /// </summary>
        private static int CurrentVersion = 1;
 
        /// <summary>
        /// Dump data in the class to a serialized form
        /// </summary>
        /// <param name="info">Serialization info context</param>
        /// <param name="ctx">Serialization context</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext ctx)
        {
            // The base data is written first, so each level of the hierarchy adds its own keys
            // next to the base keys. Derived classes follow the same pattern by calling this
            // method before adding their own values.
            base.GetObjectData(info, ctx);
            info.AddValue("SCurve.ver", CurrentVersion);
            info.AddValue("endPt", EndPoint);
        }


        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="src">Source curve</param>
        internal SynCurve(SynCurve src) : base(src)
        {
            // A fresh two-element array is allocated so the copy never shares the source array.
            // Replacing an end point on one curve then does not replace it on the other.
            EndPoint = new REXxyz[2];
            EndPoint[0] = src.EndPoint[0];
            EndPoint[1] = src.EndPoint[1];
        }


        /// <summary>
        /// Compares only the x and y coordinates, so two curves that differ only in height count as
        /// equal. Overrides may assume the argument is of their own curve type.
        /// </summary>
        public abstract bool IsEqualXYPlane(SynCurve sc);


        /// <summary>
        /// Starting point of curve
        /// </summary>
        public REXxyz FirstPoint
        {
            get { return EndPoint[0]; }
            set { EndPoint[0] = value; }
        }


        /// <summary>
        /// Ending point of curve
        /// </summary>
        public REXxyz LastPoint
        {
            get { return EndPoint[1]; }
            set { EndPoint[1] = value; }
        }


        /// <summary>
        /// Set one of end points of the curve
        /// </summary>
        /// <param name="index">Index of end point</param>
        /// <param name="point">Point</param>
        public void SetEndPoint(int index, REXxyz point)
        {
            // Index must be 0 or 1; any other value throws IndexOutOfRangeException.
            EndPoint[index] = point;
        }


        /// <summary>
        /// Get one of end points of the curve
        /// </summary>
        /// <param name="index">Index of end point</param>
        public REXxyz GetEndPoint(int index)
        {
            return EndPoint[index];
        }
    }


    /// <summary>
    /// Straight curve used for synchronization
    /// </summary>
    [Serializable()]
    public class SynLine : SynCurve
    {
        /// <summary>
        /// Construct default straight curve
        /// </summary>
        public SynLine()
        {
        }


        /// <summary>
        /// Compare with another curve projected to the xy plane
        /// </summary>
        /// <param name="sc">Curve to compare with</param>
        /// <returns>True if the end points match in the xy plane</returns>
        public override bool IsEqualXYPlane(SynCurve sc)
        {
            // Z is cleared on copies of the points so that only the plan position is measured and
            // the curves keep their heights.
            REXxyz ep1_source = new REXxyz(this.EndPoint[0]);
            REXxyz ep2_source = new REXxyz(this.EndPoint[1]);

            REXxyz ep1_target = new REXxyz(sc.EndPoint[0]);
            REXxyz ep2_target = new REXxyz(sc.EndPoint[1]);

            ep1_source.z = 0;
            ep2_source.z = 0;

            ep1_target.z = 0;
            ep2_target.z = 0;
            
            

            // Tolerance is 1e-3 model units per end point. Start is matched only against start, so
            // a reversed line counts as different. For example, (0,0)-(5,0) against (5,0)-(0,0)
            // returns false.
            if (Math.Abs(Distance(ep1_source, ep1_target)) > 1e-3) return false;
            if (Math.Abs(Distance(ep2_source, ep2_target)) > 1e-3) return false;

            return true;
        }
        /// <summary>
        /// Plain 3D Euclidean distance. Callers clear z first when they need a plan-only distance.
        /// </summary>
        private double Distance(REXxyz p1, REXxyz p2)
        {
            return Math.Sqrt(Math.Pow(p2.x - p1.x, 2) + Math.Pow(p2.y - p1.y, 2) + Math.Pow(p2.z - p1.z, 2));
        }

        /// <summary>
        /// Reconstruct a curve from serialized data
        /// </summary>
        /// <param name="info">Serialization info context</param>
        /// <param name="ctx">Serialization context</param>
        protected SynLine(SerializationInfo info, StreamingContext ctx)
            : base(info, ctx)
        {
            // Only the version key is read. SynLine adds no fields of its own beyond those of
            // SynCurve.
            int version = (int)info.GetValue("SLine.ver", typeof(int));
        }


        private static int CurrentVersion = 1;
 
        /// <summary>
        /// Dump data in the class to a serialized form
        /// </summary>
        /// <param name="info">Serialization info context</param>
        /// <param name="ctx">Serialization context</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext ctx)
        {
            base.GetObjectData(info, ctx);
            info.AddValue("SLine.ver", CurrentVersion);
        }


        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="src">Source SynLine</param>
        internal SynLine(SynLine src) : base(src)
        {
        }
    }


    /// <summary>
    /// Arc curve used for synchronization
    /// </summary>
    [Serializable()]
    public class SynArc : SynCurve
    {
        /// <summary>
        /// Radius and Normal are stored and copied but not used in the plan comparison. Only the
        /// end points and MidPoint decide whether two arcs are equal.
        /// </summary>
        public double Radius = 0;
        public REXxyz Normal = new REXxyz();
        public REXxyz MidPoint = new REXxyz();
  
        
        /// <summary>
        /// Construct default arc SynCurve
        /// </summary>
        public SynArc()
        {
        }


        /// <summary>
        /// Compare with another arc projected to the xy plane
        /// </summary>
        /// <param name="sc">SynArc to compare with</param>
        /// <returns>True if end points and midpoints match in the xy plane</returns>
        public override bool IsEqualXYPlane(SynCurve sc)
        {            
            // An arc never equals a curve of another kind. Z is cleared on copies of the points.
            if (!(sc is SynArc)) return false;
            REXxyz ep1_source = new REXxyz(this.EndPoint[0]);
            REXxyz ep2_source = new REXxyz(this.EndPoint[1]);
            REXxyz midPt_source = new REXxyz(this.MidPoint);

            REXxyz ep1_target = new REXxyz(sc.EndPoint[0]);
            REXxyz ep2_target = new REXxyz(sc.EndPoint[1]);
            REXxyz midPt_target = new REXxyz(((SynArc)sc).MidPoint);

            ep1_source.z = 0;
            ep2_source.z = 0;
            midPt_source.z = 0;

            ep1_target.z = 0;
            ep2_target.z = 0;
            midPt_target.z = 0;

            if (Math.Abs(Distance(ep1_source, ep1_target)) > 1e-3) return false;
            if (Math.Abs(Distance(ep2_source, ep2_target)) > 1e-3) return false;
            // The midpoint check separates arcs that share end points but bulge to opposite sides
            // or by different amounts.
            if (Math.Abs(Distance(midPt_source, midPt_target)) > 1e-3) return false;

            return true;
        }
        private double Distance(REXxyz p1, REXxyz p2)
        {
            return Math.Sqrt(Math.Pow(p2.x - p1.x, 2) + Math.Pow(p2.y - p1.y, 2) + Math.Pow(p2.z - p1.z, 2));
        }

     
        /// <summary>
        /// Construct an arc SynCurve from serialized data
        /// </summary>
        /// <param name="info">Serialization info context</param>
        /// <param name="ctx">Serialization context</param>
        protected SynArc(SerializationInfo info, StreamingContext ctx)
            : base(info, ctx)
        {
            int version = (int)info.GetValue("SArc.ver", typeof(int));
            // Keys are read in the same order and under the same names that GetObjectData writes
            // them: "rad", "norm", "midPt".
            Radius = (double)info.GetValue("rad", typeof(double));
            Normal = (REXxyz)info.GetValue("norm", typeof(REXxyz));
            MidPoint = (REXxyz)info.GetValue("midPt", typeof(REXxyz));
        }


        private static int CurrentVersion = 1;

        /// <summary>
        /// Dump data in the class to a serialized form
        /// </summary>
        /// <param name="info">Serialization info context</param>
        /// <param name="ctx">Serialization context</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext ctx)
        {
            base.GetObjectData(info, ctx);
            info.AddValue("SArc.ver", CurrentVersion);
            info.AddValue("rad", Radius);
            info.AddValue("norm", Normal);
            info.AddValue("midPt", MidPoint);
        }


        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="src">Source arc SynCurve</param>
        internal SynArc(SynArc src) : base(src)
        {
            Radius = src.Radius;
            // Normal and MidPoint are copied through the REXxyz copy constructor, while Radius is
            // a value copy.
            Normal = new REXxyz(src.Normal);
            MidPoint = new REXxyz(src.MidPoint);
        }


        /// <summary>
        /// Get arc radius
        /// </summary>
        /// <returns>Arc radius</returns>
        public double GetRadius()
        {
            return Radius;
        }


        /// <summary>
        /// Get normal for arc plane
        /// </summary>
        /// <returns>Plane normal</returns>
        public REXxyz GetNormal()
        {
            return Normal;
        }


        /// <summary>
        /// Get midpoint of arc
        /// </summary>
        /// <returns>Midpoint of arc</returns>
        public REXxyz GetMidPoint()
        {
            return MidPoint;
        }


        /// <summary>
        /// Unsigned Bulge value
        /// </summary>
        public double unsignetBulge
        {
            get
            {
                // The bulge is the distance from the chord midpoint to the arc midpoint, divided
                // by half the chord length. For example, end points (0,0) and (2,0) with midpoint
                // (1,1) give 1/1 = 1, which is a semicircle.
                REXxyz chordMidPoint = new REXxyz((this.EndPoint[1].x + this.EndPoint[0].x) / 2, (this.EndPoint[1].y + this.EndPoint[0].y) / 2, (this.EndPoint[1].z + this.EndPoint[0].z) / 2);
                double d = Distance(this.MidPoint, chordMidPoint) / Distance(this.EndPoint[0], chordMidPoint);
                // Ratios of 0.0001 or less are reported as 0, so a nearly straight arc reads as
                // having no bulge. Coincident end points make the divisor zero.
                if (d > 0.0001)
                    return d;
                else
                    return 0;
            }
            set
            {
            }
        }
    }
}
