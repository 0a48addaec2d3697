/*
 * Tracks, per model element, what a synchronization pass should do to it and which of those
 * actions failed, and declares the cloning and comparison members each element type must supply.
 * Six flags request work and six record failures, each behind a plain property. NeedsUpdate is
 * true when any request flag is set, and UpdateSucceded is true when no failure flag is set.
 * UpdateReset and ReportReset clear the two groups separately, and the virtual members return
 * neutral defaults that subclasses may replace.
 */
using System.Collections.Generic;
using REX.ModelSynch.Data;

namespace REX.ModelSynch
{
    // ================================================================
    public abstract class ModelElementBase : IModelElement
    {
        //!!! if something is added here, it must be added to 
        // - ReferenceModel.OptimizeReferenceModel() to copy element
        private bool bUpdateSection;
        private bool bUpdateMaterial;
        private bool bUpdateLocation;
        private bool bUpdateLevels;
        private bool bMark4Delete;
        private bool bMark4Create;

        // the status of update process for reporting
        private bool bSectionUpdateFailed;
        /// <summary>
        /// Kept apart from the request flags, so clearing requests with UpdateReset leaves the
        /// failure report readable.
        /// </summary>
        private bool bMaterialUpdateFailed;
        private bool bLocationUpdateFailed;
        private bool bLevelsUpdateFailed;

        private bool bDeletionFailed;
        private bool bCreationFailed;
        // ================================================================

        public ModelElementBase()
        {
            // Both groups start false, so a new element neither needs an update nor reports a
            // failure.
            UpdateReset();
            ReportReset();
        }
        public void UpdateReset()
        {
            bUpdateSection = false;
            bUpdateMaterial = false;
            bUpdateLocation = false;
            bUpdateLevels = false;
            bMark4Delete = false;
            bMark4Create = false;
        }
        public void ReportReset()
        {
            bSectionUpdateFailed = false;
            bMaterialUpdateFailed = false;
            bLocationUpdateFailed = false;
            bLevelsUpdateFailed = false;

            bDeletionFailed = false;
            bCreationFailed = false;
        }
        public bool NeedsUpdate()
        {
            // Example: only Mark4Delete set gives true; all six request flags false gives false.
            return (bUpdateSection || bUpdateMaterial || bUpdateLocation || bUpdateLevels || bMark4Delete || bMark4Create);
        }
        public bool UpdateSucceded()
        {
            // Looks only at failure flags: an element that was asked for nothing, or never
            // updated, still reports success.
            return (!bCreationFailed && !bDeletionFailed && !bSectionUpdateFailed && !bMaterialUpdateFailed && !bLocationUpdateFailed && !bLevelsUpdateFailed);
        }
        public bool UpdateSection
        {
            get { return bUpdateSection; }
            set { bUpdateSection = value; }
        }
        public bool UpdateMaterial
        {
            get { return bUpdateMaterial; }
            set { bUpdateMaterial = value; }
        }
        public bool UpdateLocation
        {
            get { return bUpdateLocation; }
            set { bUpdateLocation = value; }
        }
        public bool UpdateLevels
        {
            get { return bUpdateLevels; }
            set { bUpdateLevels = value; }
        }
        public bool Mark4Delete
        {
            get { return bMark4Delete; }
            set { bMark4Delete = value; }
        }
        public bool Mark4Create
        {
            get { return bMark4Create; }
            set { bMark4Create = value; }
        }
        public bool SectionUpdateFailed
        {
            get { return bSectionUpdateFailed; }
            set { bSectionUpdateFailed = value; }
        }
        public bool MaterialUpdateFailed
        {
            get { return bMaterialUpdateFailed; }
            set { bMaterialUpdateFailed = value; }
        }
        public bool LocationUpdateFailed
        {
            get { return bLocationUpdateFailed; }
            set { bLocationUpdateFailed = value; }
        }
        public bool LevelsUpdateFailed
        {
            get { return bLevelsUpdateFailed; }
            set { bLevelsUpdateFailed = value; }
        }
        public bool DeletionFailed
        {
            get { return bDeletionFailed; }
            set { bDeletionFailed = value; }
        }
        public bool CreationFailed
        {
            get { return bCreationFailed; }
            set { bCreationFailed = value; }
        }
        public abstract ModelElementBase MakeClone();
        public abstract EnumCompareResult Compare( ModelElementBase other, ref List<EnumDiff> DiffList );

        public virtual List<DataLevel> GetLevelData()
        {
            // The default is null, not an empty list, so callers must check for null before
            // iterating; GetOpeningData works the same way.
            return null;
        }
        public virtual List<DataOpening> GetOpeningData()
        {
            return null;
        }
        public virtual EnumCompareResult CompareAttribute(IModelElement other, EnumAttributeType attr)
        {
            // Means the attribute was not compared, which is a distinct result from equal or
            // different.
            return EnumCompareResult.eCmpResNotCompared;
        }
        public virtual UniqueId GetUniqueId()
        {
            // Null unless a subclass overrides it, as RefElementBase does.
            return null;
        }

        public virtual string ToText()
        {
            return "";
        }
    }

}
