using System;
using System.Collections.Generic;
using    REX.Common.Geometry;

namespace REX.ModelSynch.Data
{
    [Serializable()]
	public class DataCurveArray : System.Runtime.Serialization.ISerializable
	{
        /// <summary>
        /// This is an instance field, unlike the static version fields in the other data classes,
        /// and is written as "DCurveArray.ver".
        /// </summary>
        int CurrentVersion = 1;
		public List<SynCurve> curveArray = new List<SynCurve>();

		///<summary>
		/// Default constructor
		///</summary>
		public DataCurveArray()
		{
		}

	    #region ISerializable Members

        protected DataCurveArray(System.Runtime.Serialization.SerializationInfo info,
                                System.Runtime.Serialization.StreamingContext ctx)
        {
            int ver = (int)info.GetValue("DCurveArray.ver", typeof(int));
            // Replaces the list created by the field initializer with the deserialized one.
            this.curveArray = (List<SynCurve>)info.GetValue("DcurveArr", typeof(List<SynCurve>));

        }
        public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
                System.Runtime.Serialization.StreamingContext ctx)
        {
            info.AddValue("DCurveArray.ver", CurrentVersion);
            info.AddValue("DcurveArr", curveArray, typeof(List<SynCurve>));
        }
	    #endregion
        ///<summary>
		/// Adds a segment to the list of segments
		///</summary>
		///<param name="curve"> SynCurve curve</param>
		///<returns>True</returns>
		///<date>Created : 2008/04/18
		///		 Updated :</date>
		public bool AddSegment(SynCurve curve)
		{
			// Always returns true; null and duplicate curves are accepted unchecked.
			curveArray.Add(curve);
			return true;
		}
		///<summary>
		/// Returns a segment for a given integer 
		///</summary>
		///<param name="i">A segment number</param>
		///<returns>SynCurve</returns>
		///<date>Created : 2008/04/18
		///		 Updated :</date>
		public SynCurve GetSegment(int i)
		{
			// An index outside 0..Size()-1 throws ArgumentOutOfRangeException.
			return curveArray[i];
		}
		///<summary>
		/// Returns the size of the list of segments
		///</summary>
		///<returns>int</returns>
		///<date>Created : 2008/04/18
		///		 Updated :</date>
		public int Size()
		{
			return curveArray.Count;
		}
		///<summary>
		/// Makes all list of segments closed as each start point links to the end point of each segment.
		///</summary>
		///<param name="A_CurveArray">Reference to a list of segments</param>
		///<returns>N/A</returns>
		///<date>Created : 2008/04/18
		///		 Updated :</date>
		public static void CloseSegments(ref List<SynCurve> A_CurveArray)
		{
			// Sets each segment's end to the next segment's start, wrapping the last to the first.
			// With 3 segments, segment 2 ends where segment 0 starts. An empty list does nothing;
			// a single segment is closed on itself.
			for (int i = 0, n = A_CurveArray.Count; i < n; i++)
			{
                // Assigns the point itself rather than a copy, so adjacent segments may then share
                // one point object.
                A_CurveArray[i].EndPoint[1] = A_CurveArray[(i + 1) % n].EndPoint[0];
            }
		}
		///<summary>
		/// Makes the list of segments of this array closed
		///</summary>
		///<returns>N/A</returns>
		///<date>Created : 2008/04/21
		///		 Updated :</date>
		public void CloseSegments()
		{
			CloseSegments(ref curveArray);
		}
        
		//////////////////////////////////////////////////////////////////
        /// 
		///<summary>
		/// Returns "TRUE" only if all SynCurves are equal to the supplied DataCurveArray.
		///</summary>
		///<param name="ca"> DataCurveArray ca
		///</param>
		///<returns>True or False</returns>
		///<date>Created : 2008/04/20
		///		 Updated :</date>
		public bool IsEqualXYPlane(DataCurveArray ca)
		{
			// Curves are compared pairwise by index, so the same outline listed in a different
			// order or starting point counts as not equal.
			int count = curveArray.Count;
            
            if (count != ca.curveArray.Count)
                return false;

            for (int i = 0; i < count; i++)
            {
                SynCurve curve1 = curveArray[i];    // A segment
                SynCurve curve2 = ca.curveArray[i]; // A segment

                if (!curve1.IsEqualXYPlane(curve2)) return false;
            }

            return true;
        }


        /// <summary>
        /// Returns the distance between two points
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        private double Distance(REXxyz p1, REXxyz p2)
        {
            // Euclidean distance in 3D: from (0,0,0) to (3,4,0) gives 5.
            return Math.Sqrt(Math.Pow(p2.x-p1.x,2)+Math.Pow(p2.y-p1.y,2)+ Math.Pow(p2.z - p1.z, 2));
        }
   
		//////////////////////////////////////////////////////////////////
	}
}
