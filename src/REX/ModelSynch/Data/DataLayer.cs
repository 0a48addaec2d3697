/*
 * Holds one layer's thickness, structural flag and material, and saves and restores them through
 * ISerializable under fixed string keys plus a layer version number.
 */
using System;

using System.Runtime.Serialization;

namespace REX.ModelSynch.Data
{
    [Serializable]
    public class DataLayer : ISerializable
    {
        /// <summary>
        /// Written under "DLayer.ver" by GetObjectData, so each saved layer carries the value this
        /// field had when it was written.
        /// </summary>
        private int CurrentVersion = 1;

        public DataFamilyMaterialType MaterialFT = null;
        public double thickness;
        public Boolean IsStructural;

        public DataLayer(double Thickness, Boolean Structural)
        {
            this.thickness = Thickness;
            this.IsStructural = Structural;
            // Gives a fresh default material so MaterialFT is non-null after this constructor; the
            // deserialization path instead takes whatever was stored, including null.
            this.MaterialFT = new DataFamilyMaterialType();
        }

        // The constructor for deserialization
        protected DataLayer(SerializationInfo info, StreamingContext ctx)
        {
            int version = (int)info.GetValue("DLayer.ver", typeof(int));
            this.thickness = (double)info.GetValue("thick", typeof(double));
            this.IsStructural = (Boolean)info.GetValue("isStruct", typeof(Boolean));
            this.MaterialFT = (DataFamilyMaterialType)info.GetValue("mat", typeof(DataFamilyMaterialType));
        }

        // The method to serialize the ObjBase - only GetObjectData
        public virtual void GetObjectData(SerializationInfo info, StreamingContext ctx)
        {
            info.AddValue("DLayer.ver", this.CurrentVersion);
            info.AddValue("thick", this.thickness);
            info.AddValue("isStruct", this.IsStructural);
            info.AddValue("mat", this.MaterialFT);
        }
    }
}
