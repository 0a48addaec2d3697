namespace REX.ModelSynch
{
    /// <summary>
    /// SynLinkManager handles the link serialization
    /// </summary>
    public class SynLinkManager
    {
        /// <summary>
        /// Reference to the interface used for the serializer of the Link.
        /// </summary>
        private ISynchLinkSerializer LinkSerializerRef = null;

        /// <summary>
        /// Created on first load if not already set. Until then SaveActiveLink passes null to the
        /// serializer.
        /// </summary>
        private SynLink activeLink = null;

        public SynLinkManager(ISynchLinkSerializer LinkSerializer)
        {
            this.LinkSerializerRef = LinkSerializer;
        }

        #region SYNCHING METHODS
        /// <summary>
        /// This method will load the active link using the LoadSynchLink() function of the ISynchLinkSerializer object
        /// </summary>
        internal bool LoadActiveLink(EnumSynchAppType baseType, EnumSynchAppType targType)
        {
            // A default export link with empty names and the given application types is created
            // first, so the serializer always receives a link object to fill.
            if (this.activeLink == null)
            {
                LinkInfo lInfo = new LinkInfo("", SynLinkType.eExport, new SynLinkAppInfo(baseType, ""), new SynLinkAppInfo(targType, ""));
                this.activeLink = new SynLink(lInfo);
            }

            // The serializer may replace the link object through ref. Both methods return true in
            // every case and do not report serializer failures.
            this.LinkSerializerRef.LoadSynchLink(ref this.activeLink);
            return true;
        }


        /// <summary>
        /// Saves the active link.
        /// </summary>
        internal bool SaveActiveLink()
        {
            this.LinkSerializerRef.SaveSynchLink(this.activeLink);
            return true;
        }
        #endregion SYNCHING METHODS

        ///<summary>
        /// Gets / Sets the currently active link
        ///</summary>
        internal SynLink ActiveLink
        {
            get { return this.activeLink; }
            set { this.activeLink = value; }
        }
    }
}
