using System;
using System.Collections;
using System.Configuration.Install;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;

using Actify.SpinFirePro.Interop;
using Actify.SpinFirePro.Interop.DispatchInterfaces;
using Actify.XView3D.Interop;
using Actify.XView3D.Interop.DispatchInterfaces;

using DraftAngleAnalysisPlugin;
using DraftAngleAnalysisPlugin.Properties;

namespace DraftAngleAnalysisPlugin
{
    public class AnalysisResult : System.Windows.Forms.Form
    {
        private System.Collections.ArrayList listAnalysisNodes;

        private int currRowIndex;
        private int success;
        private int unprocessed;
        private int unshading;
        private int failed;

        private System.ComponentModel.IContainer components = null;

        //
        // controls
        //
        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.Button btnClose;

        private System.Windows.Forms.CheckBox chkSuccess;
        private System.Windows.Forms.CheckBox chkUnprocess;
        private System.Windows.Forms.CheckBox chkUnshading;

        #region CONSTRUCTOR / DESTRUCTOR
        //
        // CONSTRUCTOR
        //
        public AnalysisResult()
        {
            InitializeComponent();
            CreateColumns();
        }
        #endregion

        #region LOCAL METHODS
        //
        // CREATE GRID COLUMNS
        //
        protected void CreateColumns()
        {
            DataGridViewTextBoxColumn conNumbering = new DataGridViewTextBoxColumn();

            conNumbering.HeaderText = "Number";
            conNumbering.MinimumWidth = 40;

            conNumbering.FillWeight = Size.Width / 10;

            DataGridViewTextBoxColumn conDieName = new DataGridViewTextBoxColumn();

            conDieName.HeaderText = "Item Name";
            conDieName.MinimumWidth = 40;

            conDieName.FillWeight = Size.Width - (Size.Width / 10 * 3);

            DataGridViewImageColumn conAnalysis = new DataGridViewImageColumn();

            conAnalysis.HeaderText = "Analysis Result";
            conAnalysis.MinimumWidth = 40;

            conAnalysis.FillWeight = Size.Width / 10;

            DataGridViewImageColumn conShading = new DataGridViewImageColumn();

            conShading.HeaderText = "Shading Result";
            conShading.MinimumWidth = 40;

            conShading.FillWeight = Size.Width / 10;

            dataGridView.Columns.Add(conNumbering);
            dataGridView.Columns.Add(conDieName);
            dataGridView.Columns.Add(conAnalysis);
            dataGridView.Columns.Add(conShading);
        }
        #endregion
        
        #region PUBLIC METHODS
        //
        // INITIALIZE ANALYSIS RESULT DIALOG
        //
        public void Initialize(System.Collections.ArrayList analysisNodes)
        {
            listAnalysisNodes = analysisNodes;

            Recalculate();
            ReInitialize();
        }
        #endregion

        #region PROTECTED METHODS
        //
        // RECALCULATE ANALYSIS RESULT
        //
        protected void Recalculate()
        {
        }

        //
        // RE-INITIALIZE ANALYSIS RESULT DIALOG
        //
        protected void ReInitialize()
        {
            dataGridView.Rows.Clear();
            dataGridView.AllowUserToAddRows = true;
            currRowIndex = 0;
            success = 0;
            unprocessed = 0;
            unshading = 0;
            failed = 0;

            foreach (AnalysisSetting node in listAnalysisNodes)
            {
                if (node.isProcessing && node.isShading)
                {
                    if (chkSuccess.Checked)
                    {
                        ++currRowIndex;
                    }
                    ++success;
                }
                else if (node.isProcessing && !node.isShading)
                {
                    if (chkUnshading.Checked)
                    {
                        ++currRowIndex;
                    }
                    ++unshading;
                    ++failed;
                }
                else
                {
                    if (chkUnprocess.Checked)
                    {
                        ++currRowIndex;
                    }
                    ++unprocessed;
                    ++failed;
                }
            }

            chkSuccess.Enabled = (success > 0) ? true : false;
            chkUnprocess.Enabled = (unprocessed > 0) ? true : false;
            chkUnshading.Enabled = (unshading > 0) ? true : false;

            if (currRowIndex > 0)
            {
                // Every row is added here, none is left to the new row: under Mono a value set on
                // the new row is not kept.
                dataGridView.AllowUserToAddRows = false;
                dataGridView.Rows.Add(currRowIndex);
                currRowIndex = 0;

                foreach (AnalysisSetting node in listAnalysisNodes)
                {
                    if (node.isProcessing && node.isShading)
                    {
                        if (chkSuccess.Checked)
                        {
                            ++currRowIndex;

                            dataGridView.Rows[currRowIndex - 1].Cells[0].Value = currRowIndex.ToString();
                            dataGridView.Rows[currRowIndex - 1].Cells[0].Style.Alignment = DataGridViewContentAlignment.MiddleCenter;

                            dataGridView.Rows[currRowIndex - 1].Cells[1].Value = node.originalNode.Name;
                            dataGridView.Rows[currRowIndex - 1].Cells[1].Style.Padding = new Padding(10, 0, 0, 0);
                            dataGridView.Rows[currRowIndex - 1].Cells[1].Style.Alignment = DataGridViewContentAlignment.MiddleLeft;

                            dataGridView.Rows[currRowIndex - 1].Cells[2].Value = Resources.success.ToBitmap();
                            dataGridView.Rows[currRowIndex - 1].Cells[3].Value = Resources.success.ToBitmap();
                        }
                    }
                    else if (node.isProcessing && !node.isShading)
                    {
                        if (chkUnshading.Checked)
                        {
                            ++currRowIndex;

                            dataGridView.Rows[currRowIndex - 1].Cells[0].Value = currRowIndex.ToString();
                            dataGridView.Rows[currRowIndex - 1].Cells[0].Style.Alignment = DataGridViewContentAlignment.MiddleCenter;

                            dataGridView.Rows[currRowIndex - 1].Cells[1].Value = node.originalNode.Name;
                            dataGridView.Rows[currRowIndex - 1].Cells[1].Style.Padding = new Padding(10, 0, 0, 0);
                            dataGridView.Rows[currRowIndex - 1].Cells[1].Style.Alignment = DataGridViewContentAlignment.MiddleLeft;

                            dataGridView.Rows[currRowIndex - 1].Cells[2].Value = Resources.success.ToBitmap();
                            dataGridView.Rows[currRowIndex - 1].Cells[3].Value = Resources.fail.ToBitmap();
                        }
                    }
                    else if (chkUnprocess.Checked)
                    {
                        ++currRowIndex;

                        dataGridView.Rows[currRowIndex - 1].Cells[0].Value = currRowIndex.ToString();
                        dataGridView.Rows[currRowIndex - 1].Cells[0].Style.Alignment = DataGridViewContentAlignment.MiddleCenter;

                        dataGridView.Rows[currRowIndex - 1].Cells[1].Value = node.originalNode.Name;
                        dataGridView.Rows[currRowIndex - 1].Cells[1].Style.Padding = new Padding(10, 0, 0, 0);
                        dataGridView.Rows[currRowIndex - 1].Cells[1].Style.Alignment = DataGridViewContentAlignment.MiddleLeft;

                        dataGridView.Rows[currRowIndex - 1].Cells[2].Value = Resources.fail.ToBitmap();
                        dataGridView.Rows[currRowIndex - 1].Cells[3].Value = Resources.fail.ToBitmap();
                    }
                }
            }
            else
            {
                dataGridView.AllowUserToAddRows = false;
            }

            Text = "Total prepared for analysis: " + listAnalysisNodes.Count.ToString() +
                    " / Failed analysis: " + failed.ToString();

            chkSuccess.Text = "Success: " + success.ToString();
            chkUnprocess.Text = "Unprocessed: " + unprocessed.ToString();
            chkUnshading.Text = "Unshaded: " + unshading.ToString();
        }

        //
        // RE-INITIALIZE ALL BY 'Success' CHANGED
        //
        private void chkSuccess_CheckedChanged(object sender, EventArgs e)
        {
            ReInitialize();
        }

        //
        // RE-INITIALIZE ALL BY 'Unprocessed' CHANGED
        //
        private void chkUnprocess_CheckedChanged(object sender, EventArgs e)
        {
            ReInitialize();
        }

        //
        // RE-INITIALIZE ALL BY 'Unshading' CHANGED
        //
        private void chkUnshading_CheckedChanged(object sender, EventArgs e)
        {
            ReInitialize();
        }

        #endregion

        #region IDENTIFIER
        //
        // IDISPOSE
        //
        protected override void Dispose(bool disposing)
        {
            //
            // Clean up any resources being used.
            //
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        //
        // INITIALIZE
        //
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(AnalysisResult));
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.btnClose = new System.Windows.Forms.Button();
            this.chkSuccess = new System.Windows.Forms.CheckBox();
            this.chkUnprocess = new System.Windows.Forms.CheckBox();
            this.chkUnshading = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();

            //
            // dataGridView
            //
            this.dataGridView.AllowUserToResizeRows = false;
            this.dataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top |
                                                                                System.Windows.Forms.AnchorStyles.Bottom) |
                                                                                (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dataGridView.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dataGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dataGridView.GridColor = System.Drawing.SystemColors.Control;
            this.dataGridView.Location = new System.Drawing.Point(-1, -1);
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.ReadOnly = true;
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.RowHeadersWidth = 4;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.Size = new System.Drawing.Size(498, 283);
            this.dataGridView.TabIndex = 0;

            //
            // btnClose
            //
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom |
                                                                            System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(410, 294);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(77, 26);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;

            //
            // chkSuccess
            //
            this.chkSuccess.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom |
                                                                            System.Windows.Forms.AnchorStyles.Left)));
            this.chkSuccess.AutoSize = true;
            this.chkSuccess.Location = new System.Drawing.Point(12, 298);
            this.chkSuccess.Name = "chkSuccess";
            this.chkSuccess.Size = new System.Drawing.Size(103, 17);
            this.chkSuccess.TabIndex = 2;
            this.chkSuccess.Text = "Success ( XXX )";
            this.chkSuccess.UseVisualStyleBackColor = true;
            this.chkSuccess.CheckedChanged += new System.EventHandler(this.chkSuccess_CheckedChanged);

            //
            // chkUnprocess
            //
            this.chkUnprocess.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom |
                                                                                System.Windows.Forms.AnchorStyles.Left)));
            this.chkUnprocess.AutoSize = true;
            this.chkUnprocess.Checked = true;
            this.chkUnprocess.CheckState = CheckState.Checked;
            this.chkUnprocess.Location = new System.Drawing.Point(135, 298);
            this.chkUnprocess.Name = "chkUnprocess";
            this.chkUnprocess.Size = new System.Drawing.Size(125, 17);
            this.chkUnprocess.TabIndex = 3;
            this.chkUnprocess.Text = "Unprocessed ( YYY )";
            this.chkUnprocess.UseVisualStyleBackColor = true;
            this.chkUnprocess.CheckedChanged += new System.EventHandler(this.chkUnprocess_CheckedChanged);

            //
            // chkUnshading
            //
            this.chkUnshading.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom |
                                                                                System.Windows.Forms.AnchorStyles.Left)));
            this.chkUnshading.AutoSize = true;
            this.chkUnshading.Checked = true;
            this.chkUnshading.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkUnshading.Location = new System.Drawing.Point(279, 298);
            this.chkUnshading.Name = "chkUnshading";
            this.chkUnshading.Size = new System.Drawing.Size(113, 17);
            this.chkUnshading.TabIndex = 4;
            this.chkUnshading.Text = "Unshading ( ZZZ )";
            this.chkUnshading.UseVisualStyleBackColor = true;
            this.chkUnshading.CheckedChanged += new System.EventHandler(this.chkUnshading_CheckedChanged);

            //
            // * FORM SETTING *
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(496, 329);
            this.Controls.Add(this.chkUnshading);
            this.Controls.Add(this.chkUnprocess);
            this.Controls.Add(this.chkSuccess);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.dataGridView);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(512, 365);
            this.Name = "AnalysisResult";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Analysis Result - Total: AAA";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
