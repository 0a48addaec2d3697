/*
 * Dialog that edits a SynchronizationSetup in place. On Load it sets the icon and copies the mode,
 * the use-file flag and the captions from the setup into the controls, and OK copies the control
 * state back. Cancel and OK both set DialogResult and hide the form, but only OK changes the
 * setup. The Help and About links are passed to the extension proxy when one exists.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace REX.ModelSynch.Resources.Dialogs
{
	internal class SynchronizationSetupForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// The setup object the caller passed in; OK writes into it directly, so the caller sees
		/// the changes without reading them from the form.
		/// </summary>
		private SynchronizationSetup		SynSetupRef;

		private System.Windows.Forms.GroupBox groupSynchMode;
		private System.Windows.Forms.RadioButton radioSendModelTo;
		private System.Windows.Forms.RadioButton radioUpdateFrom;
		private System.Windows.Forms.GroupBox groupOptions;
		private System.Windows.Forms.CheckBox cbUseFile;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.LinkLabel linkHelp;
		private System.Windows.Forms.LinkLabel linkAbout;
		private System.ComponentModel.IContainer components = null;
		
		public SynchronizationSetupForm(SynchronizationSetup synsetup)
		{
			SynSetupRef = synsetup;
			InitializeComponent();
		}

		private void InitControls() {
			// If SynchMode is neither of these two values, both radios stay unchecked.
			radioSendModelTo.Checked = (SynSetupRef.SynchMode == EnumSynchronizationMode.eSendTo);
			radioUpdateFrom.Checked = (SynSetupRef.SynchMode == EnumSynchronizationMode.eUpdateFrom);
			cbUseFile.Checked = SynSetupRef.bUseFile;

			// Captions come from the module manager at load time, overriding any text the resource
			// file set for these controls.
			radioSendModelTo.Text = SynSetupRef.SynManagerRef.ModuleMngr.GetText_SendTo();
			radioUpdateFrom.Text = SynSetupRef.SynManagerRef.ModuleMngr.GetText_UpdateFrom();
			cbUseFile.Text = SynSetupRef.SynManagerRef.ModuleMngr.GetText_UseFile();
		}

		/// <summary>
		/// When neither radio is checked, SynchMode keeps its previous value.
		/// </summary>
		private void buttonOK_Click(object sender, EventArgs e) {
			DialogResult = DialogResult.OK;
			this.Hide();

			// Move the values from the Controls to SynSetupRef
			if (radioSendModelTo.Checked)								SynSetupRef.SynchMode = EnumSynchronizationMode.eSendTo;
			else if (radioUpdateFrom.Checked)							SynSetupRef.SynchMode = EnumSynchronizationMode.eUpdateFrom;

			// InitControls sets this box from bUseFile; OK writes back whatever the box shows.
			if (cbUseFile.Checked)										SynSetupRef.bUseFile = true;
			else										SynSetupRef.bUseFile = false;
		}

		private void buttonCancel_Click(object sender, EventArgs e) {
			DialogResult = DialogResult.Cancel;
			this.Hide();
		}

		private void SynchronizationSetupForm_Load(object sender, EventArgs e)
		{
			// Controls are filled on Load, not in the constructor, so they reflect the setup as it
			// stands when the form is shown.
			Icon = SynSetupRef.SynManagerRef.Icon;
			InitControls();
		}


		private void SynchronizationSetupForm_FormClosed(object sender, FormClosedEventArgs e)
		{
		}

		private void linkHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Without an extension proxy the link does nothing.
			if(SynSetupRef.SynManagerRef.ExtensionProxy!=null)
				SynSetupRef.SynManagerRef.ExtensionProxy.OnHelp();
		}

		private void linkAbout_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (SynSetupRef.SynManagerRef.ExtensionProxy != null)
				SynSetupRef.SynManagerRef.ExtensionProxy.OnAbout();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SynchronizationSetupForm));
			this.groupSynchMode = new System.Windows.Forms.GroupBox();
			this.radioUpdateFrom = new System.Windows.Forms.RadioButton();
			this.radioSendModelTo = new System.Windows.Forms.RadioButton();
			this.groupOptions = new System.Windows.Forms.GroupBox();
			this.cbUseFile = new System.Windows.Forms.CheckBox();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.linkHelp = new System.Windows.Forms.LinkLabel();
			this.linkAbout = new System.Windows.Forms.LinkLabel();
			this.groupSynchMode.SuspendLayout();
			this.groupOptions.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupSynchMode
			// 
			this.groupSynchMode.Controls.Add(this.radioUpdateFrom);
			this.groupSynchMode.Controls.Add(this.radioSendModelTo);
			resources.ApplyResources(this.groupSynchMode, "groupSynchMode");
			this.groupSynchMode.Name = "groupSynchMode";
			this.groupSynchMode.TabStop = false;
			// 
			// radioUpdateFrom
			// 
			resources.ApplyResources(this.radioUpdateFrom, "radioUpdateFrom");
			this.radioUpdateFrom.Name = "radioUpdateFrom";
			this.radioUpdateFrom.TabStop = true;
			this.radioUpdateFrom.UseVisualStyleBackColor = true;
			// 
			// radioSendModelTo
			// 
			resources.ApplyResources(this.radioSendModelTo, "radioSendModelTo");
			this.radioSendModelTo.Name = "radioSendModelTo";
			this.radioSendModelTo.TabStop = true;
			this.radioSendModelTo.UseVisualStyleBackColor = true;
			// 
			// groupOptions
			// 
			this.groupOptions.Controls.Add(this.cbUseFile);
			resources.ApplyResources(this.groupOptions, "groupOptions");
			this.groupOptions.Name = "groupOptions";
			this.groupOptions.TabStop = false;
			// 
			// cbUseFile
			// 
			resources.ApplyResources(this.cbUseFile, "cbUseFile");
			this.cbUseFile.Name = "cbUseFile";
			this.cbUseFile.UseVisualStyleBackColor = true;
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// linkHelp
			// 
			resources.ApplyResources(this.linkHelp, "linkHelp");
			this.linkHelp.Name = "linkHelp";
			this.linkHelp.TabStop = true;
			this.linkHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkHelp_LinkClicked);
			// 
			// linkAbout
			// 
			resources.ApplyResources(this.linkAbout, "linkAbout");
			this.linkAbout.Name = "linkAbout";
			this.linkAbout.TabStop = true;
			this.linkAbout.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkAbout_LinkClicked);
			// 
			// SynchronizationSetupForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.linkAbout);
			this.Controls.Add(this.linkHelp);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.groupOptions);
			this.Controls.Add(this.groupSynchMode);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SynchronizationSetupForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Load += new System.EventHandler(this.SynchronizationSetupForm_Load);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SynchronizationSetupForm_FormClosed);
			this.groupSynchMode.ResumeLayout(false);
			this.groupSynchMode.PerformLayout();
			this.groupOptions.ResumeLayout(false);
			this.groupOptions.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
    }

}
