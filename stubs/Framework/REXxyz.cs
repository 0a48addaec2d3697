// Stand-in for the host framework's geometry library: a point or vector with the members the
// synchronization library calls.
using System;

namespace REX.Common.Geometry
{
    /// <summary>
    /// Point or vector in model space; serializable, since reference models holding it are saved.
    /// </summary>
    [Serializable]
    public class REXxyz
    {
        public double x;
        public double y;
        public double z;

        public REXxyz()
        {
        }

        public REXxyz(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public REXxyz(REXxyz src)
        {
            x = src.x;
            y = src.y;
            z = src.z;
        }
    }
}
