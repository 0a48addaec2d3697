/*
 * Holds up to four application object references given at construction and returns each one
 * unchanged through its own getter. The private fields are set only in the constructors.
 */
using System;

namespace REX.ModelSynch
{
    /// <summary>
    /// Holds the CAD application objects
    /// </summary>
    public class CadObjProxy
    {
        private Object DotRcad = null;
        private Object DotAutoCAD = null;
        private Object ComRcad = null;
        private Object ComAutoCAD = null;
                

        /// <summary>
        /// This constructor leaves the two COM references null, so GetComRcad and GetComAutoCAD
        /// then return null.
        /// </summary>
        public CadObjProxy(Object dotRcad, Object dotAutoCAD)
        {
            DotRcad = dotRcad;
            DotAutoCAD = dotAutoCAD;
        }
        public CadObjProxy(Object dotRcad, Object dotAutoCAD, Object Rcad, Object AutoCAD)
        {
            DotRcad = dotRcad;
            DotAutoCAD = dotAutoCAD;
            this.ComRcad = Rcad;
            this.ComAutoCAD = AutoCAD;


        }

        public Object GetRcad()
        {
            return DotRcad;
        }

        public Object GetAutoCAD()
        {
            return DotAutoCAD;
        }
        public Object GetComRcad()
        {
            return ComRcad;
        }

        public Object GetComAutoCAD()
        {
            return ComAutoCAD;
        }
    }
}
