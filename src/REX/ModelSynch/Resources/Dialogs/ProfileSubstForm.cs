/*
 * Modal dialog whose grid lists rows with a family, a type and a substitute profile, plus
 * ProfileSubstInfo, the row object whose FamilyName, TypeName and SubstProfile properties the
 * Family, Type and Profile columns bind to by DataPropertyName. Family and type are read-only,
 * only the Profile combo column can be edited, and rows cannot be added or deleted. OK and Cancel
 * set DialogResult, which closes the form when it is shown modally.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


using REX.ContentGenerator;
using REX.ContentGenerator.Families;
using REX.ModelSynch.Resources.Strings;

namespace REX.ModelSynch.Resources.Dialogs
{
    public class ProfileSubstForm : Form
    {
        private Label labelDescription;
        private DataGridView dataGridView1;
        /// <summary>
        /// Frozen and unbound: it stays in view when the grid scrolls sideways and takes no value
        /// from the row object.
        /// </summary>
        private DataGridViewTextBoxColumn Num;
        private DataGridViewTextBoxColumn Family;
        private DataGridViewTextBoxColumn Type;
        private DataGridViewComboBoxColumn Profile;
        private LinkLabel linkHelp;
        private Button btnOK;
        private Button btnCancel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Texts, sizes and positions come from the form's resources through ApplyResources; the
        /// code sets only behavior such as bindings, read-only columns and event handlers.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ProfileSubstForm));
            this.labelDescription = new System.Windows.Forms.Label();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.Num = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Family = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Type = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Profile = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.linkHelp = new System.Windows.Forms.LinkLabel();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Name = "labelDescription";
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Num,
            this.Family,
            this.Type,
            this.Profile});
            resources.ApplyResources(this.dataGridView1, "dataGridView1");
            this.dataGridView1.Name = "dataGridView1";
            // 
            // Num
            // 
            this.Num.Frozen = true;
            resources.ApplyResources(this.Num, "Num");
            this.Num.Name = "Num";
            // 
            // Family
            // 
            this.Family.DataPropertyName = "FamilyName";
            resources.ApplyResources(this.Family, "Family");
            this.Family.Name = "Family";
            this.Family.ReadOnly = true;
            // 
            // Type
            // 
            this.Type.DataPropertyName = "TypeName";
            resources.ApplyResources(this.Type, "Type");
            this.Type.Name = "Type";
            this.Type.ReadOnly = true;
            // 
            // Profile
            // 
            this.Profile.DataPropertyName = "SubstProfile";
            resources.ApplyResources(this.Profile, "Profile");
            this.Profile.Name = "Profile";
            // 
            // linkHelp
            // 
            resources.ApplyResources(this.linkHelp, "linkHelp");
            this.linkHelp.Name = "linkHelp";
            this.linkHelp.TabStop = true;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // ProfileSubstForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.linkHelp);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.labelDescription);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProfileSubstForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.ProfileSubstForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.ComponentModel.IContainer components = null;

        private void ProfileSubstForm_Load(object sender, EventArgs e)
        {
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        public ProfileSubstForm()
        {
            InitializeComponent();
        }
    }

    public class ProfileSubstInfo
    {
        private string family;
        private string type;
        private int substProf;

        public ProfileSubstInfo(string famName, string typName)
        {
            family = famName;
            type = typName;
            // Holds -1 until a value is set through SubstProfile.
            substProf = -1;
        }

        public string FamilyName
        {
            get { return family; }
            set { family = value; }
        }

        public string TypeName
        {
            get { return type; }
            set { type = value; }
        }

        public int SubstProfile
        {
            get { return substProf; }
            set { substProf = value; }
        }
    }
}
