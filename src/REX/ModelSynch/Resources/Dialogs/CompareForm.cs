/*
 * Drives the compare dialog around one CmpComparer: the load handler fills the attribute check
 * list and binds the grid, and each action changes the comparer and then calls ReloadBindingSrc so
 * the grid shows its filtered items again. Compare and Synchronize buttons run the comparer first,
 * and the six filter check boxes each switch one change state in the comparer's standard filter.
 * Clicks in the State column and the two arrow buttons change the change state of items in the
 * grid. Cell formatting turns each state value into an icon.
 */
namespace REX.ModelSynch.Resources.Dialogs
{
    using System;
    using System.Linq;
    using System.Windows.Forms;
    using REX.ModelSynch.Resources.Other;
    using REX.ModelSynch.Resources.Strings;


    /// <summary>
    /// CompareForm
    /// </summary>
    public partial class CompareForm : Form
    {
        /// <summary>
        /// CompareForm_Load
        /// </summary>
        private void CompareForm_Load(object sender, EventArgs e)
        {
            // The item texts are used later by buttonCompare_Click to find which attributes are
            // checked, so these three strings must stay the same objects used there.
            clbCompare.Items.Add(Texts.ATR_ProfileSection, ComparerRef.CompareInfo.CompareSection);
            clbCompare.Items.Add(Texts.ATR_Material, ComparerRef.CompareInfo.CompareMaterial);
            clbCompare.Items.Add(Texts.ATR_Location, ComparerRef.CompareInfo.CompareLocation);

            // Text for columns
            dataGridView1.Columns[0].HeaderText = Texts.COL_Revit;
            // Column 1 is the State image column, so it gets no header text.
            dataGridView1.Columns[1].HeaderText = "";
            dataGridView1.Columns[2].HeaderText = Texts.COL_AsdFormwork;


            // Fill the binding source before binding so the grid builds its rows from the filtered
            // GridPair list.
            ReloadBindingSrc();
            dataGridView1.DataSource = bindingSrc;

            // init filter ctrl
            InitFilterCtrls();
        } // ========================================

        /// <summary>
        /// DataGridView1 cell click
        /// </summary>
        private void dataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            EnumChangeState state;

            // The column index is checked before use, because Columns is indexed on the next line.
            if (e.ColumnIndex < 0 || e.ColumnIndex >= dataGridView1.Columns.Count)
                return;

            // Only clicks in the State column change an item's state.
            if (dataGridView1.Columns[e.ColumnIndex].Name != State.Name)
                return;

            // A row index of -1 is the column header row.
            if (e.RowIndex < 0)
                return;

            // switch state
            state = (EnumChangeState)dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;

            // Cycles NotEqual to SynchLeft to SynchRight and back to NotEqual. Equal and the two
            // error states do not react to clicks. The new value goes to the bound GridPair.State.
            if (state == EnumChangeState.eChStNotEqual)             dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = EnumChangeState.eChStSynchLeft;
            else if (state == EnumChangeState.eChStSynchLeft)       dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = EnumChangeState.eChStSynchRight;
            else if (state == EnumChangeState.eChStSynchRight)      dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = EnumChangeState.eChStNotEqual;
            
        } // =========================


        /// <summary>
        /// DataGridView1 selection changed
        /// </summary>
        private void dataGridView1_SelectionChanged(object sender, EventArgs e)
        {
            // Enabled only when exactly one row is selected; none or several rows disable it.
            buttonSynchDetails.Enabled = (dataGridView1.SelectedRows.Count == 1);           
        } // ====================================

        /// <summary>
        /// buttonCompare_Click
        /// </summary>
        private void buttonCompare_Click(object sender, EventArgs e)
        {
            //update info
            ComparerRef.CompareInfo.CompareLocation = clbCompare.CheckedItems.Contains(Texts.ATR_Location);
            // CheckedItems holds the added strings, so Contains finds the checked attributes by
            // text.
            ComparerRef.CompareInfo.CompareMaterial = clbCompare.CheckedItems.Contains(Texts.ATR_Material);
            ComparerRef.CompareInfo.CompareSection = clbCompare.CheckedItems.Contains(Texts.ATR_ProfileSection);


            // Compare runs with the updated flags before the reload, so the grid shows the new
            // result.
            ComparerRef.Compare();

            // ReloadBindingSrc filters the items again, so the filter check boxes still apply to
            // the new result.
            ReloadBindingSrc();

        } // ================================

        /// <summary>
        /// The State column holds EnumChangeState values, and this handler swaps each one for its
        /// icon just before the cell is drawn.
        /// </summary>
        private void dataGridView1_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // depending on column name
            if (dataGridView1.Columns[e.ColumnIndex].Name.Equals("State"))
            {               
                // depending on state
                switch ((EnumChangeState)e.Value)
                {
                    // Each state has its own icon; the error states use the yellow arrow images. A
                    // value not listed here is left unchanged.
                    case EnumChangeState.eChStEqual:        e.Value = Images.btnEqual; break;
                    case EnumChangeState.eChStNotEqual:     e.Value = Images.btnNotEqual; break;
                    case EnumChangeState.eChStSynchLeft:    e.Value = Images.btnArrowLeft; break;
                    case EnumChangeState.eChStSynchRight:   e.Value = Images.btnArrowRight; break;
                    case EnumChangeState.eChStErrorLeft:    e.Value = Images.btnArrowLeftY; break;
                    case EnumChangeState.eChStErrorRight:   e.Value = Images.btnArrowRightY; break;
                }

            } // if state

        } // =======================

        private void CompareForm_VisibleChanged(object sender, EventArgs e)
        {            
        } // ==========================

        private void CompareForm_Shown(object sender, EventArgs e)
        {      
        } // ==========================
        
        private void CompareForm_FormClosed(object sender, FormClosedEventArgs e)
        {
        } // ===========================
        
        private void CompareForm_FormClosing(object sender, FormClosingEventArgs e)
        {                        
        } // ===========================

        private void btnDisplayFilters_Click(object sender, EventArgs e)
        {

        }
        private void buttonModifDetails_Click(object sender, EventArgs e)
        {

        }
        private void buttonSynchDetails_Click(object sender, EventArgs e)
        {


        }
        private void buttonSynchronize_Click(object sender, EventArgs e)
        {

            // The grid is reloaded after synchronization because item states may have changed.
            ComparerRef.RunSynchronization();

            ReloadBindingSrc();
        }
        private void buttonClose_Click(object sender, EventArgs e)
        {
            // just close
            this.DialogResult = DialogResult.OK;
            // Hide keeps the form and its comparer for a later Show, while Close would dispose a
            // modeless form.
            this.Hide();  // rather hide
        }

        private void buttonPreview1_Click(object sender, EventArgs e)
        {

        }

        private void buttonPreview2_Click(object sender, EventArgs e)
        {

        }


        // filter
        private void cbDisplayEqual_CheckedChanged(object sender, EventArgs e)
        {
            // Each filter check box changes the filter for its own state only and then reloads, so
            // the grid follows every tick at once.
            ComparerRef.UpdateStdFilter(EnumChangeState.eChStEqual, cbDisplayEqual.Checked);
            ReloadBindingSrc();
        }
        private void cbDisplayNotEqual_CheckedChanged(object sender, EventArgs e)
        {
            ComparerRef.UpdateStdFilter(EnumChangeState.eChStNotEqual, cbDisplayNotEqual.Checked);
            ReloadBindingSrc();
        }
        private void cbDisplayRight_CheckedChanged(object sender, EventArgs e)
        {            
            ComparerRef.UpdateStdFilter(EnumChangeState.eChStSynchRight, cbDisplayRight.Checked);
            ReloadBindingSrc();            
        }
        private void cbDisplayLeft_CheckedChanged(object sender, EventArgs e)
        {
            ComparerRef.UpdateStdFilter(EnumChangeState.eChStSynchLeft, cbDisplayLeft.Checked);
            ReloadBindingSrc();
        }
        private void cbDisplayErrRight_CheckedChanged(object sender, EventArgs e)
        {
            ComparerRef.UpdateStdFilter(EnumChangeState.eChStErrorRight, cbDisplayErrRight.Checked);
            ReloadBindingSrc();
        }
        private void cbDisplayErrLeft_CheckedChanged(object sender, EventArgs e)
        {
            ComparerRef.UpdateStdFilter(EnumChangeState.eChStErrorLeft, cbDisplayErrLeft.Checked);
            ReloadBindingSrc();
        } // filter
         
        private void buttonModifRight_Click(object sender, EventArgs e)
        {
            DataGridViewSelectedRowCollection lst = dataGridView1.SelectedRows;

            // change state of selected rows
            foreach (DataGridViewRow row in lst)
            {
                int index = row.Index;

                // The row is read again through Rows by its index, and the State cell holds the
                // raw enum value, not the image.
                switch ((EnumChangeState)dataGridView1.Rows[index].Cells["State"].Value)
                {
                    case EnumChangeState.eChStNotEqual:
                    case EnumChangeState.eChStSynchLeft:
                        // NotEqual and SynchLeft both become SynchRight. Equal, error and
                        // SynchRight rows stay the same.
                        dataGridView1.Rows[index].Cells["State"].Value = EnumChangeState.eChStSynchRight;
                        break; 
                }  // switch

            } // foreach row         
        } // ========================

        private void buttonModifLeft_Click(object sender, EventArgs e)
        {
            DataGridViewSelectedRowCollection lst = dataGridView1.SelectedRows;

            // change state of selected rows
            foreach (DataGridViewRow row in lst)
            {
                int index = row.Index;

                // Mirror of buttonModifRight_Click: each selected row is read by its index.
                switch ((EnumChangeState)dataGridView1.Rows[index].Cells["State"].Value)
                {
                    case EnumChangeState.eChStNotEqual:
                    case EnumChangeState.eChStSynchRight:
                        // NotEqual and SynchRight both become SynchLeft. Other states are left
                        // unchanged.
                        dataGridView1.Rows[index].Cells["State"].Value = EnumChangeState.eChStSynchLeft;
                        break;
                }  // switch

            } // foreach row         
        } // ======================= 



    } // end of class



} // end of namespace
