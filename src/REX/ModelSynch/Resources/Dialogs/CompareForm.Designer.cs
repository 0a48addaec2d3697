namespace REX.ModelSynch.Resources.Dialogs
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;

    partial class CompareForm
    {
        /// <summary>
        /// Designer variable
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        
        // Comparer reference
        private CmpComparer ComparerRef = null;

        // data source object for data grid view
        private BindingSource bindingSrc = new BindingSource();

        private GroupBox groupBoxElements;
        private Button buttonPreview1;
        private DataGridView dataGridView1;
        private Button buttonPreview2;
            
        private GroupBox groupBoxDisplay;
        private GroupBox groupBoxModification;
        private GroupBox groupBoxCompare;
        private Button btnDisplayFilters;
        private Label labelModifApply;
        private Button buttonModifDetails;
        private CheckedListBox clbCompare;
        private LinkLabel linkHelp;
        private Button buttonCompare;
        private GroupBox groupBoxSynchronization;
        private Button buttonSynchDetails;
        private CheckBox cbDisplayEqual;
        private CheckBox cbDisplayNotEqual;
        private CheckBox cbDisplayRight;
        private CheckBox cbDisplayErrLeft;
        private CheckBox cbDisplayErrRight;
        private CheckBox cbDisplayLeft;
        private Button buttonSynchronize;
        private Button buttonModifLeft;
        private Button buttonModifRight;
        private Button buttonSynchAllProblems;
        private Button buttonClose;
        private DataGridViewTextBoxColumn App1Type;
        private DataGridViewImageColumn State;
        private DataGridViewTextBoxColumn App2Type;

        /// <summary>
        /// helper class
        /// </summary>
        private class GridPair
        {
            private CmpItemPair ItemRef = null;

            /// <summary>
            /// constructor
            /// </summary>
            public GridPair(CmpItemPair itm)
            {
                ItemRef = itm;
            }
            public string App1Type { get { if (ItemRef != null) { if (ItemRef.ElemRef1 != null) { return ItemRef.ElemRef1.ToText(); } } return ""; } }
            public string App2Type { get { if (ItemRef != null) { if (ItemRef.ElemRef2 != null) { return ItemRef.ElemRef2.ToText(); } } return ""; } }
            public EnumChangeState State { get { if (ItemRef != null) { return ItemRef.State; } return EnumChangeState.eChStEqual; } set { if (ItemRef != null) ItemRef.State=value; } }
        } // ===================================
        
        /// <summary>
        /// Clear and reload BindingSource from comparer data (to refresh)
        /// </summary>
        private void ReloadBindingSrc()
        {
            // clear contents
            bindingSrc.Clear();
            
            if (ComparerRef != null)
            {
                ComparerRef.Filter();
                foreach(CmpItemPair item in ComparerRef)
                {                    
                    bindingSrc.Add(new GridPair(item));
                }
            }
        } // ========================

        /// <summary>
        /// refresh comparer filter (based on filter checkboxes values)
        /// </summary>
        private void UpdateFilter()
        {
            ComparerRef.ClearFilter();
            ComparerRef.UpdateStdFilter(EnumChangeState.eChStEqual, cbDisplayEqual.Checked);
            ComparerRef.UpdateStdFilter(EnumChangeState.eChStNotEqual, cbDisplayNotEqual.Checked);
            ComparerRef.UpdateStdFilter(EnumChangeState.eChStSynchRight, cbDisplayRight.Checked);
            ComparerRef.UpdateStdFilter(EnumChangeState.eChStSynchLeft, cbDisplayLeft.Checked);
            ComparerRef.UpdateStdFilter(EnumChangeState.eChStErrorRight, cbDisplayErrRight.Checked);
            ComparerRef.UpdateStdFilter(EnumChangeState.eChStErrorLeft, cbDisplayErrLeft.Checked);
        } // ============================

        /// <summary>
        /// initialize filter checkbox state (based on comparer configuration)
        /// </summary>
        private void InitFilterCtrls()
        {
            List<EnumChangeState> lst = ComparerRef.GetStdFilterStateList();
            foreach (EnumChangeState state in lst)
            {
                switch (state)
                {
                    case EnumChangeState.eChStEqual:       cbDisplayEqual.Checked = true; break;
                    case EnumChangeState.eChStNotEqual:    cbDisplayNotEqual.Checked = true; break;
                    case EnumChangeState.eChStSynchRight:  cbDisplayRight.Checked = true; break;
                    case EnumChangeState.eChStSynchLeft:   cbDisplayLeft.Checked = true; break;
                    case EnumChangeState.eChStErrorRight:  cbDisplayErrRight.Checked = true; break;
                    case EnumChangeState.eChStErrorLeft:   cbDisplayErrLeft.Checked = true; break;
                }
            }
        } // ====================



        /// <summary>
        /// constructor
        /// </summary>
        internal CompareForm(CmpComparer comparer)
        {
            ComparerRef = comparer;            
            InitializeComponent();
        } // ============================================


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        } // ===================================



        /// <summary>
        /// required method for designer
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CompareForm));
            this.groupBoxElements = new System.Windows.Forms.GroupBox();
            this.buttonPreview2 = new System.Windows.Forms.Button();
            this.buttonPreview1 = new System.Windows.Forms.Button();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.App1Type = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.State = new System.Windows.Forms.DataGridViewImageColumn();
            this.App2Type = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.groupBoxDisplay = new System.Windows.Forms.GroupBox();
            this.cbDisplayErrLeft = new System.Windows.Forms.CheckBox();
            this.cbDisplayNotEqual = new System.Windows.Forms.CheckBox();
            this.cbDisplayErrRight = new System.Windows.Forms.CheckBox();
            this.cbDisplayEqual = new System.Windows.Forms.CheckBox();
            this.cbDisplayLeft = new System.Windows.Forms.CheckBox();
            this.btnDisplayFilters = new System.Windows.Forms.Button();
            this.cbDisplayRight = new System.Windows.Forms.CheckBox();
            this.groupBoxModification = new System.Windows.Forms.GroupBox();
            this.buttonModifLeft = new System.Windows.Forms.Button();
            this.buttonModifRight = new System.Windows.Forms.Button();
            this.buttonModifDetails = new System.Windows.Forms.Button();
            this.labelModifApply = new System.Windows.Forms.Label();
            this.groupBoxCompare = new System.Windows.Forms.GroupBox();
            this.buttonCompare = new System.Windows.Forms.Button();
            this.clbCompare = new System.Windows.Forms.CheckedListBox();
            this.linkHelp = new System.Windows.Forms.LinkLabel();
            this.groupBoxSynchronization = new System.Windows.Forms.GroupBox();
            this.buttonSynchAllProblems = new System.Windows.Forms.Button();
            this.buttonSynchDetails = new System.Windows.Forms.Button();
            this.buttonSynchronize = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.groupBoxElements.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.groupBoxDisplay.SuspendLayout();
            this.groupBoxModification.SuspendLayout();
            this.groupBoxCompare.SuspendLayout();
            this.groupBoxSynchronization.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxElements
            // 
            this.groupBoxElements.Controls.Add(this.buttonPreview2);
            this.groupBoxElements.Controls.Add(this.buttonPreview1);
            this.groupBoxElements.Controls.Add(this.dataGridView1);
            resources.ApplyResources(this.groupBoxElements, "groupBoxElements");
            this.groupBoxElements.Name = "groupBoxElements";
            this.groupBoxElements.TabStop = false;
            // 
            // buttonPreview2
            // 
            resources.ApplyResources(this.buttonPreview2, "buttonPreview2");
            this.buttonPreview2.Name = "buttonPreview2";
            this.buttonPreview2.UseVisualStyleBackColor = true;
            this.buttonPreview2.Click += new System.EventHandler(this.buttonPreview2_Click);
            // 
            // buttonPreview1
            // 
            resources.ApplyResources(this.buttonPreview1, "buttonPreview1");
            this.buttonPreview1.Name = "buttonPreview1";
            this.buttonPreview1.UseVisualStyleBackColor = true;
            this.buttonPreview1.Click += new System.EventHandler(this.buttonPreview1_Click);
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.App1Type,
            this.State,
            this.App2Type});
            resources.ApplyResources(this.dataGridView1, "dataGridView1");
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGridView1_CellFormatting);
            this.dataGridView1.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellClick);
            this.dataGridView1.SelectionChanged += new System.EventHandler(this.dataGridView1_SelectionChanged);
            // 
            // App1Type
            // 
            this.App1Type.DataPropertyName = "App1Type";
            resources.ApplyResources(this.App1Type, "App1Type");
            this.App1Type.Name = "App1Type";
            this.App1Type.ReadOnly = true;
            // 
            // State
            // 
            this.State.DataPropertyName = "State";
            resources.ApplyResources(this.State, "State");
            this.State.Name = "State";
            // 
            // App2Type
            // 
            this.App2Type.DataPropertyName = "App2Type";
            resources.ApplyResources(this.App2Type, "App2Type");
            this.App2Type.Name = "App2Type";
            this.App2Type.ReadOnly = true;
            // 
            // groupBoxDisplay
            // 
            this.groupBoxDisplay.Controls.Add(this.cbDisplayErrLeft);
            this.groupBoxDisplay.Controls.Add(this.cbDisplayNotEqual);
            this.groupBoxDisplay.Controls.Add(this.cbDisplayErrRight);
            this.groupBoxDisplay.Controls.Add(this.cbDisplayEqual);
            this.groupBoxDisplay.Controls.Add(this.cbDisplayLeft);
            this.groupBoxDisplay.Controls.Add(this.btnDisplayFilters);
            this.groupBoxDisplay.Controls.Add(this.cbDisplayRight);
            resources.ApplyResources(this.groupBoxDisplay, "groupBoxDisplay");
            this.groupBoxDisplay.Name = "groupBoxDisplay";
            this.groupBoxDisplay.TabStop = false;
            // 
            // cbDisplayErrLeft
            // 
            resources.ApplyResources(this.cbDisplayErrLeft, "cbDisplayErrLeft");
            this.cbDisplayErrLeft.Image = global::REX.ModelSynch.Properties.Resources.btnArrowLeftY;
            this.cbDisplayErrLeft.Name = "cbDisplayErrLeft";
            this.cbDisplayErrLeft.UseVisualStyleBackColor = true;
            this.cbDisplayErrLeft.CheckedChanged += new System.EventHandler(this.cbDisplayErrLeft_CheckedChanged);
            // 
            // cbDisplayNotEqual
            // 
            resources.ApplyResources(this.cbDisplayNotEqual, "cbDisplayNotEqual");
            this.cbDisplayNotEqual.Image = global::REX.ModelSynch.Properties.Resources.btnNotEqual;
            this.cbDisplayNotEqual.Name = "cbDisplayNotEqual";
            this.cbDisplayNotEqual.UseVisualStyleBackColor = true;
            this.cbDisplayNotEqual.CheckedChanged += new System.EventHandler(this.cbDisplayNotEqual_CheckedChanged);
            // 
            // cbDisplayErrRight
            // 
            resources.ApplyResources(this.cbDisplayErrRight, "cbDisplayErrRight");
            this.cbDisplayErrRight.Image = global::REX.ModelSynch.Properties.Resources.btnArrowRightY;
            this.cbDisplayErrRight.Name = "cbDisplayErrRight";
            this.cbDisplayErrRight.UseVisualStyleBackColor = true;
            this.cbDisplayErrRight.CheckedChanged += new System.EventHandler(this.cbDisplayErrRight_CheckedChanged);
            // 
            // cbDisplayEqual
            // 
            resources.ApplyResources(this.cbDisplayEqual, "cbDisplayEqual");
            this.cbDisplayEqual.Image = global::REX.ModelSynch.Properties.Resources.btnEqual;
            this.cbDisplayEqual.Name = "cbDisplayEqual";
            this.cbDisplayEqual.UseVisualStyleBackColor = true;
            this.cbDisplayEqual.CheckedChanged += new System.EventHandler(this.cbDisplayEqual_CheckedChanged);
            // 
            // cbDisplayLeft
            // 
            resources.ApplyResources(this.cbDisplayLeft, "cbDisplayLeft");
            this.cbDisplayLeft.Image = global::REX.ModelSynch.Properties.Resources.btnArrowLeft;
            this.cbDisplayLeft.Name = "cbDisplayLeft";
            this.cbDisplayLeft.UseVisualStyleBackColor = true;
            this.cbDisplayLeft.CheckedChanged += new System.EventHandler(this.cbDisplayLeft_CheckedChanged);
            // 
            // btnDisplayFilters
            // 
            resources.ApplyResources(this.btnDisplayFilters, "btnDisplayFilters");
            this.btnDisplayFilters.Name = "btnDisplayFilters";
            this.btnDisplayFilters.UseVisualStyleBackColor = true;
            this.btnDisplayFilters.Click += new System.EventHandler(this.btnDisplayFilters_Click);
            // 
            // cbDisplayRight
            // 
            resources.ApplyResources(this.cbDisplayRight, "cbDisplayRight");
            this.cbDisplayRight.Image = global::REX.ModelSynch.Properties.Resources.btnArrowRight;
            this.cbDisplayRight.Name = "cbDisplayRight";
            this.cbDisplayRight.UseVisualStyleBackColor = true;
            this.cbDisplayRight.CheckedChanged += new System.EventHandler(this.cbDisplayRight_CheckedChanged);
            // 
            // groupBoxModification
            // 
            this.groupBoxModification.Controls.Add(this.buttonModifLeft);
            this.groupBoxModification.Controls.Add(this.buttonModifRight);
            this.groupBoxModification.Controls.Add(this.buttonModifDetails);
            this.groupBoxModification.Controls.Add(this.labelModifApply);
            resources.ApplyResources(this.groupBoxModification, "groupBoxModification");
            this.groupBoxModification.Name = "groupBoxModification";
            this.groupBoxModification.TabStop = false;
            // 
            // buttonModifLeft
            // 
            this.buttonModifLeft.Image = global::REX.ModelSynch.Properties.Resources.btnArrowLeft;
            resources.ApplyResources(this.buttonModifLeft, "buttonModifLeft");
            this.buttonModifLeft.Name = "buttonModifLeft";
            this.buttonModifLeft.UseVisualStyleBackColor = true;
            this.buttonModifLeft.Click += new System.EventHandler(this.buttonModifLeft_Click);
            // 
            // buttonModifRight
            // 
            this.buttonModifRight.Image = global::REX.ModelSynch.Properties.Resources.btnArrowRight;
            resources.ApplyResources(this.buttonModifRight, "buttonModifRight");
            this.buttonModifRight.Name = "buttonModifRight";
            this.buttonModifRight.UseVisualStyleBackColor = true;
            this.buttonModifRight.Click += new System.EventHandler(this.buttonModifRight_Click);
            // 
            // buttonModifDetails
            // 
            resources.ApplyResources(this.buttonModifDetails, "buttonModifDetails");
            this.buttonModifDetails.Name = "buttonModifDetails";
            this.buttonModifDetails.UseVisualStyleBackColor = true;
            this.buttonModifDetails.Click += new System.EventHandler(this.buttonModifDetails_Click);
            // 
            // labelModifApply
            // 
            resources.ApplyResources(this.labelModifApply, "labelModifApply");
            this.labelModifApply.Name = "labelModifApply";
            // 
            // groupBoxCompare
            // 
            this.groupBoxCompare.Controls.Add(this.buttonCompare);
            this.groupBoxCompare.Controls.Add(this.clbCompare);
            resources.ApplyResources(this.groupBoxCompare, "groupBoxCompare");
            this.groupBoxCompare.Name = "groupBoxCompare";
            this.groupBoxCompare.TabStop = false;
            // 
            // buttonCompare
            // 
            resources.ApplyResources(this.buttonCompare, "buttonCompare");
            this.buttonCompare.Name = "buttonCompare";
            this.buttonCompare.UseVisualStyleBackColor = true;
            this.buttonCompare.Click += new System.EventHandler(this.buttonCompare_Click);
            // 
            // clbCompare
            // 
            this.clbCompare.CheckOnClick = true;
            this.clbCompare.FormattingEnabled = true;
            resources.ApplyResources(this.clbCompare, "clbCompare");
            this.clbCompare.Name = "clbCompare";
            // 
            // linkHelp
            // 
            resources.ApplyResources(this.linkHelp, "linkHelp");
            this.linkHelp.Name = "linkHelp";
            this.linkHelp.TabStop = true;
            // 
            // groupBoxSynchronization
            // 
            this.groupBoxSynchronization.Controls.Add(this.buttonSynchAllProblems);
            this.groupBoxSynchronization.Controls.Add(this.buttonSynchDetails);
            resources.ApplyResources(this.groupBoxSynchronization, "groupBoxSynchronization");
            this.groupBoxSynchronization.Name = "groupBoxSynchronization";
            this.groupBoxSynchronization.TabStop = false;
            // 
            // buttonSynchAllProblems
            // 
            resources.ApplyResources(this.buttonSynchAllProblems, "buttonSynchAllProblems");
            this.buttonSynchAllProblems.Name = "buttonSynchAllProblems";
            this.buttonSynchAllProblems.UseVisualStyleBackColor = true;
            // 
            // buttonSynchDetails
            // 
            resources.ApplyResources(this.buttonSynchDetails, "buttonSynchDetails");
            this.buttonSynchDetails.Name = "buttonSynchDetails";
            this.buttonSynchDetails.UseVisualStyleBackColor = true;
            this.buttonSynchDetails.Click += new System.EventHandler(this.buttonSynchDetails_Click);
            // 
            // buttonSynchronize
            // 
            resources.ApplyResources(this.buttonSynchronize, "buttonSynchronize");
            this.buttonSynchronize.Name = "buttonSynchronize";
            this.buttonSynchronize.UseVisualStyleBackColor = true;
            this.buttonSynchronize.Click += new System.EventHandler(this.buttonSynchronize_Click);
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // CompareForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonSynchronize);
            this.Controls.Add(this.groupBoxSynchronization);
            this.Controls.Add(this.linkHelp);
            this.Controls.Add(this.groupBoxCompare);
            this.Controls.Add(this.groupBoxModification);
            this.Controls.Add(this.groupBoxDisplay);
            this.Controls.Add(this.groupBoxElements);
            this.Name = "CompareForm";
            this.Load += new System.EventHandler(this.CompareForm_Load);
            this.Shown += new System.EventHandler(this.CompareForm_Shown);
            this.VisibleChanged += new System.EventHandler(this.CompareForm_VisibleChanged);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CompareForm_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CompareForm_FormClosing);
            this.groupBoxElements.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.groupBoxDisplay.ResumeLayout(false);
            this.groupBoxDisplay.PerformLayout();
            this.groupBoxModification.ResumeLayout(false);
            this.groupBoxModification.PerformLayout();
            this.groupBoxCompare.ResumeLayout(false);
            this.groupBoxSynchronization.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        } // ====================================


    } // end of class

} // end of namespace
