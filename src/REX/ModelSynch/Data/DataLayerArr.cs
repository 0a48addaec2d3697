/*
 * Holds an ordered list of DataLayer entries and derives thicknesses from it: the sum of all
 * layers, the sum of the first unbroken run of structural layers, and the first structural layer
 * thicker than 5 mm with the thickness before and after it. Layers are only appended, so the order
 * of AddLayer calls is the order every computation walks. The list is written and read under fixed
 * keys through ISerializable, and an internal constructor copies another instance's list.
 */
using System;
using REX.ContentGenerator.Families;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace REX.ModelSynch.Data
{
    [Serializable]
    public class DataLayerArr : ISerializable
    {
        /// <summary>
        /// Written under the "DLayerArr.ver" key beside the list; the key names here and in the
        /// serialization constructor must stay identical.
        /// </summary>
        private static int CurrentVersion = 1;
        private List<DataLayer> layersArr = null;

        public DataLayerArr()
        {
            // Starts empty, so Size and every thickness method return 0 until layers are added.
            layersArr = new List<DataLayer>();
        }

        /// <summary>
        /// Reports equal for any argument; no layer is inspected.
        /// </summary>
        public EnumCompareResult Compare(DataLayerArr other)
        {            
            return EnumCompareResult.eCmpResEqual;            
        }
        #region serialization
        //*********************************************************
        // serialization constructor
        protected DataLayerArr(SerializationInfo info, StreamingContext ctx)
        {
            int ver = (int)info.GetValue("DLayerArr.ver", typeof(int));
            layersArr = (List<DataLayer>)info.GetValue("layersArr", typeof(List<DataLayer>));
        }
        public virtual void GetObjectData(SerializationInfo info, StreamingContext ctx)
        {
            info.AddValue("DLayerArr.ver", CurrentVersion);
            info.AddValue("layersArr", layersArr);
        }
        /// <summary>
        /// Builds a new list from the source's entries, so later AddLayer calls on either instance
        /// do not show in the other.
        /// </summary>
        internal DataLayerArr( DataLayerArr src )
        {
            layersArr = new List<DataLayer>();
            layersArr.AddRange(src.layersArr);
        }
        #endregion serialization
        public void AddLayer(DataLayer layer)
        {
            layersArr.Add(layer);
        }
        public DataLayer GetLayer(int i)
        {
            // The List indexer throws ArgumentOutOfRangeException for i outside 0..Size()-1.
            return layersArr[i];
        }
        public int Size()
        {
            return layersArr.Count;
        }
        // ====================================================================
        // total thickness
        public double GetTotalThickness()
        {
            double thick = 0;
            for (int i = 0; i < layersArr.Count; ++i)
            {
                var layer = layersArr[i];
                // Sums every layer, structural or not; an empty list gives 0.
                thick += layer.thickness;
            }
            return thick;
        }
        // ====================================================================
        // total thickness of structural layers
        public double GetTotalStructuralThickness()
        {
            // Becomes true at the first structural layer; after that the first non-structural
            // layer ends the sum. Example: non-structural 0.02, structural 0.2, structural 0.1,
            // non-structural 0.05, structural 0.3 gives 0.3, with the leading 0.02 skipped and the
            // last 0.3 never reached.
            bool bStructElemFound = false;
            double thick = 0;
            int i = 0;

            while (i < layersArr.Count)
            {
                var layer = layersArr[i];
                if (layer.IsStructural)
                {
                    thick += layer.thickness;
                    bStructElemFound = true;
                }
                else
                {
                    // Non-structural layers met before any structural one are skipped, not added.
                    if (bStructElemFound == true)
                        return thick;
                }

                ++i;
            }
            // Reached when the structural run lasts to the last layer, or when there is none,
            // which gives 0.
            return thick;
        }
        // ==========================================================================
        // returns layer material and thickness and ThicknessBefore and ThicknessAfter
        // - ThicknessBefore ia cumultative thickness to that moment
        // - ThicknessAfter are what remains to the last layer
        // - BUG - you can not trust totalThickn, because of the forms with 0 dimension (sureform)!!!

        public bool GetStructuralLayer(out double A_LayerThickness, 
            out REXFamilyType_Material A_LayerMaterial, 
            out double A_ThicknessBefore, 
            out double A_ThicknessAfter)
        {
            bool bFound = false;
            A_LayerThickness = 0;
            A_LayerMaterial = null;
            A_ThicknessBefore = 0;
            A_ThicknessAfter = 0;

            // A_LayerThickness stays 0 until a layer is chosen, and a chosen layer has magnitude
            // above 0.005, so after exactly one layer every later layer goes to the "after" sum.
            for (int i = 0; i < layersArr.Count; ++i)
            {
                var layer = layersArr[i];
                // if not previously defined - take first structural
                if (A_LayerThickness == 0)
                {
                    // found to 5 mm
                    if ((layer.IsStructural == true) && (Math.Abs(layer.thickness) > 0.005))
                    {
                        // The material is left null when the layer has no MaterialFT, yet the
                        // method still returns true.
                        A_LayerThickness = layer.thickness;
                        // may be -1 !!!
                        if ( layer.MaterialFT != null )
                            A_LayerMaterial = layer.MaterialFT.ft;
                        bFound = true;
                    }
                    else
                    {
                        // Structural layers of 5 mm or less land here too. Example: non-structural
                        // 0.01, structural 0.003, structural 0.2, non-structural 0.05 gives
                        // thickness 0.2, before 0.013, after 0.05, and true.
                        A_ThicknessBefore += layer.thickness;
                    }
                }
                else
                {
                    A_ThicknessAfter += layer.thickness;
                }
            }
            // With no qualifying layer, before ends as the total of all layers, after stays 0, the
            // material stays null and false is returned.
            return bFound;
        }
    }
}
