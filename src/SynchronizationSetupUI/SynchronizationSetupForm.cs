/*
 * Shows a fixed-size dialog where the user picks one of two synchronization directions and a
 * use-file option for a SynchronizationSetup object passed in by the caller. The constructor
 * stores that object and builds the controls. On Load the form copies the object's current mode
 * and flag into the controls and fetches captions from its manager. OK writes the choices back
 * into the same object, and Cancel leaves it untouched. Both set DialogResult and hide the form
 * rather than closing it. The Help and About links forward to the manager's extension proxy when
 * one is present.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SynchronizationSetupUI
{
   internal class SynchronizationSetupForm : Form
   {
      #region Members
      /// <summary>
      /// This object is shared with the caller: OK changes it in place, so the caller sees the
      /// result without reading it back from the form.
      /// </summary>
      private REX.ModelSynch.SynchronizationSetup synchronizationSettings;
      private GroupBox groupSynchMode;
      private RadioButton radioSendModelTo;
      private RadioButton radioUpdateFrom;
      private GroupBox groupOptions;
      private CheckBox cbUseFile;
      private Button buttonCancel;
      private Button buttonOK;
      private LinkLabel linkHelp;
      private LinkLabel linkAbout;
      private IContainer components = null;
      #endregion

      #region Constructor: SynchronizationSetupForm
      /// <summary>
      /// Constructor: SynchronizationSetupForm
      /// </summary>
      public SynchronizationSetupForm(REX.ModelSynch.SynchronizationSetup synsetup)
      {
         this.synchronizationSettings = synsetup;
         InitializeComponent();
      }
      #endregion

      #region Method: UpdateDisplay
      /// <summary>
      /// Method: UpdateDisplay
      /// </summary>
      private void UpdateDisplay()
      {
         // If SynchMode matches neither value, both radio buttons start unchecked.
         radioSendModelTo.Checked = (synchronizationSettings.SynchMode == REX.ModelSynch.EnumSynchronizationMode.eSendTo) ? true : false;
         radioUpdateFrom.Checked = (synchronizationSettings.SynchMode == REX.ModelSynch.EnumSynchronizationMode.eUpdateFrom) ? true : false;
         cbUseFile.Checked = synchronizationSettings.bUseFile;

         // Captions come from the module manager at load time and replace the texts applied from
         // resources in InitializeComponent.
         radioSendModelTo.Text = synchronizationSettings.SynManagerRef.ModuleMngr.GetText_SendTo();
         radioUpdateFrom.Text = synchronizationSettings.SynManagerRef.ModuleMngr.GetText_UpdateFrom();

         cbUseFile.Text = synchronizationSettings.SynManagerRef.ModuleMngr.GetText_UseFile();
      }
      #endregion

      #region Event: OnButtonOK
      /// <summary>
      /// Event: OnButtonOK
      /// </summary>
      private void OnButtonOK(object sender, EventArgs e)
      {
         DialogResult = DialogResult.OK;
         this.Hide();

         // With neither radio button checked, SynchMode keeps its previous value.
         if (radioSendModelTo.Checked)
            synchronizationSettings.SynchMode = REX.ModelSynch.EnumSynchronizationMode.eSendTo;
         else if (radioUpdateFrom.Checked)
            synchronizationSettings.SynchMode = REX.ModelSynch.EnumSynchronizationMode.eUpdateFrom;

         if (cbUseFile.Checked)
            synchronizationSettings.bUseFile = true;
         else
            synchronizationSettings.bUseFile = false;
      }
      #endregion

      #region Event: OnButtonCancel
      /// <summary>
      /// Event: OnButtonCancel
      /// </summary>
      private void OnButtonCancel(object sender, EventArgs e)
      {
         // Only DialogResult changes; the settings object is not touched.
         DialogResult = DialogResult.Cancel;
         this.Hide();
      }
      #endregion

      #region Event: OnLoadForm
      /// <summary>
      /// Event: OnLoadForm
      /// </summary>
      private void OnLoadForm(object sender, EventArgs e)
      {
         // The icon is taken from the manager when the form loads, and then the controls are
         // filled from the settings.
         this.Icon = synchronizationSettings.SynManagerRef.Icon;
         UpdateDisplay();
      }
      #endregion

      #region Event: OnFormClosed
      /// <summary>
      /// Event: OnFormClosed
      /// </summary>
      private void OnFormClosed(object sender, FormClosedEventArgs e)
      {
      }
      #endregion

      #region Event: OnLinkHelp
      /// <summary>
      /// Event: OnLinkHelp
      /// </summary>
      private void OnLinkHelp(object sender, LinkLabelLinkClickedEventArgs e)
      {
         // The link does nothing when no extension proxy is set.
         if (synchronizationSettings.SynManagerRef.ExtensionProxy != null)
            synchronizationSettings.SynManagerRef.ExtensionProxy.OnHelp();
      }
      #endregion

      #region Event: OnLinkAbout
      /// <summary>
      /// Event: OnLinkAbout
      /// </summary>
      private void OnLinkAbout(object sender, LinkLabelLinkClickedEventArgs e)
      {
         if (synchronizationSettings.SynManagerRef.ExtensionProxy != null)
            synchronizationSettings.SynManagerRef.ExtensionProxy.OnAbout();
      }
      #endregion

      #region Method: Dispose
      /// <summary>
      /// Method: Dispose
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         // The components field is only ever declared as null in this class, so in practice only
         // the base disposal runs.
         if (disposing && components != null)
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }
      #endregion

      #region Method: InitializeComponent
      /// <summary>
      /// Method: InitializeComponent
      /// </summary>
      private void InitializeComponent()
      {
         ComponentResourceManager resources = new ComponentResourceManager(typeof(SynchronizationSetupForm));
         this.groupSynchMode = new GroupBox();
         this.radioUpdateFrom = new RadioButton();
         this.radioSendModelTo = new RadioButton();
         this.groupOptions = new GroupBox();
         this.cbUseFile = new CheckBox();
         this.buttonCancel = new Button();
         this.buttonOK = new Button();
         this.linkHelp = new LinkLabel();
         this.linkAbout = new LinkLabel();
         this.groupSynchMode.SuspendLayout();
         this.groupOptions.SuspendLayout();
         this.SuspendLayout();

         this.groupSynchMode.Controls.Add(this.radioUpdateFrom);
         this.groupSynchMode.Controls.Add(this.radioSendModelTo);
         resources.ApplyResources(this.groupSynchMode, "groupSynchMode");
         this.groupSynchMode.Name = "groupSynchMode";
         this.groupSynchMode.TabStop = false;

         resources.ApplyResources(this.radioUpdateFrom, "radioUpdateFrom");
         this.radioUpdateFrom.Name = "radioUpdateFrom";
         this.radioUpdateFrom.TabStop = true;
         this.radioUpdateFrom.UseVisualStyleBackColor = true;

         resources.ApplyResources(this.radioSendModelTo, "radioSendModelTo");
         this.radioSendModelTo.Name = "radioSendModelTo";
         this.radioSendModelTo.TabStop = true;
         this.radioSendModelTo.UseVisualStyleBackColor = true;

         this.groupOptions.Controls.Add(this.cbUseFile);
         resources.ApplyResources(this.groupOptions, "groupOptions");
         this.groupOptions.Name = "groupOptions";
         this.groupOptions.TabStop = false;

         resources.ApplyResources(this.cbUseFile, "cbUseFile");
         this.cbUseFile.Name = "cbUseFile";
         this.cbUseFile.UseVisualStyleBackColor = true;

         resources.ApplyResources(this.buttonCancel, "buttonCancel");
         this.buttonCancel.Name = "buttonCancel";
         this.buttonCancel.UseVisualStyleBackColor = true;
         this.buttonCancel.Click += new EventHandler(this.OnButtonCancel);

         resources.ApplyResources(this.buttonOK, "buttonOK");
         this.buttonOK.Name = "buttonOK";
         this.buttonOK.UseVisualStyleBackColor = true;
         this.buttonOK.Click += new EventHandler(this.OnButtonOK);

         resources.ApplyResources(this.linkHelp, "linkHelp");
         this.linkHelp.Name = "linkHelp";
         this.linkHelp.TabStop = true;
         this.linkHelp.LinkClicked += new LinkLabelLinkClickedEventHandler(this.OnLinkHelp);

         resources.ApplyResources(this.linkAbout, "linkAbout");
         this.linkAbout.Name = "linkAbout";
         this.linkAbout.TabStop = true;
         this.linkAbout.LinkClicked += new LinkLabelLinkClickedEventHandler(this.OnLinkAbout);

         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = AutoScaleMode.Font;
         this.Controls.Add(this.linkAbout);
         this.Controls.Add(this.linkHelp);
         this.Controls.Add(this.buttonOK);
         this.Controls.Add(this.buttonCancel);
         this.Controls.Add(this.groupOptions);
         this.Controls.Add(this.groupSynchMode);
         this.FormBorderStyle = FormBorderStyle.FixedSingle;
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "SynchronizationSetupForm";
         this.SizeGripStyle = SizeGripStyle.Hide;
         this.Load += new EventHandler(this.OnLoadForm);
         this.FormClosed += new FormClosedEventHandler(this.OnFormClosed);
         this.groupSynchMode.ResumeLayout(false);
         this.groupSynchMode.PerformLayout();
         this.groupOptions.ResumeLayout(false);
         this.groupOptions.PerformLayout();
         this.ResumeLayout(false);
         this.PerformLayout();
      }
      #endregion
   }
}
