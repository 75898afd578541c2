/*
 * Declares the form's controls and their layout. The pull-direction, draft-angle, part-selection
 * and view group boxes run down the left, with the Analyze, Reset and Cancel buttons below them
 * and the assembly tree to their right at X 285. Dispose releases the designer's component
 * container before the base form. FormDraftAngleAnalysis's constructor measures these bounds, so
 * moving or resizing the group boxes changes the gradient bar and the form's narrow width.
 */
namespace DraftAngleAnalysisPlugin
{
    partial class FormDraftAngleAnalysis
    {
	 	/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// The container holds components created with it, such as the context menu; it is null
			// until InitializeComponent runs.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

	
	    #region Windows Form Designer generated code
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDraftAngleAnalysis));
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStrip_btnCancel = new System.Windows.Forms.ToolStripButton();
            this.toolStrip_btnHelp = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStrip_HelpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip_AboutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gbPullDirection = new System.Windows.Forms.GroupBox();
            this.btnDefinePullDirection = new System.Windows.Forms.Button();
            this.DirectionLbl = new System.Windows.Forms.Label();
            this.cbPullDirection = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbReferenceFrames = new System.Windows.Forms.ComboBox();
            this.gbSelectPart = new System.Windows.Forms.GroupBox();
            this.btn3DPickup = new System.Windows.Forms.Button();
            this.stAnalysisProgress = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbtnAllParts = new System.Windows.Forms.RadioButton();
            this.btnEntityForward = new System.Windows.Forms.Button();
            this.btnEntityBack = new System.Windows.Forms.Button();
            this.edEntityCount = new System.Windows.Forms.TextBox();
            this.stEntityCount = new System.Windows.Forms.Label();
            this.rbtnSelectSurfaces = new System.Windows.Forms.RadioButton();
            this.rbtnSelectParts = new System.Windows.Forms.RadioButton();
            this.computeProgress = new System.Windows.Forms.ProgressBar();
            this.btnClose = new System.Windows.Forms.Button();
            this.gbView = new System.Windows.Forms.GroupBox();
            this.btnRestoreView = new System.Windows.Forms.Button();
            this.btnCreateView = new System.Windows.Forms.Button();
            this.btnAnalyze = new System.Windows.Forms.Button();
            this.btnReset = new System.Windows.Forms.Button();
            this.gbDraftAngle = new System.Windows.Forms.GroupBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.chkGradient = new System.Windows.Forms.CheckBox();
            this.stLimitMin = new System.Windows.Forms.Label();
            this.stLimitMax = new System.Windows.Forms.Label();
            this.stDeltaDraftAngle = new System.Windows.Forms.Label();
            this.rbtnParting = new System.Windows.Forms.RadioButton();
            this.numDeltaUpper = new System.Windows.Forms.NumericUpDown();
            this.rbtnLimit = new System.Windows.Forms.RadioButton();
            this.numLimitMax = new System.Windows.Forms.NumericUpDown();
            this.numDeltaLower = new System.Windows.Forms.NumericUpDown();
            this.rbtnDelta = new System.Windows.Forms.RadioButton();
            this.numLimitMin = new System.Windows.Forms.NumericUpDown();
            this.numDeltaDraftAngle = new System.Windows.Forms.NumericUpDown();
            this.stDeltaUpper = new System.Windows.Forms.Label();
            this.stDeltaLower = new System.Windows.Forms.Label();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.assemblyTreeView = new DraftAngleAnalysisPlugin.ThreeStateTreeView();
            this.toolStrip.SuspendLayout();
            this.gbPullDirection.SuspendLayout();
            this.gbSelectPart.SuspendLayout();
            this.gbView.SuspendLayout();
            this.gbDraftAngle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDeltaUpper)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLimitMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDeltaLower)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLimitMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDeltaDraftAngle)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.AllowMerge = false;
            this.toolStrip.AutoSize = false;
            this.toolStrip.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.toolStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip.GripMargin = new System.Windows.Forms.Padding(0);
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStrip_btnCancel,
            this.toolStrip_btnHelp});
            this.toolStrip.Location = new System.Drawing.Point(7, 1);
            this.toolStrip.Margin = new System.Windows.Forms.Padding(9, 10, 9, 10);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Padding = new System.Windows.Forms.Padding(0);
            this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip.Size = new System.Drawing.Size(272, 25);
            this.toolStrip.TabIndex = 15;
            this.toolStrip.Text = "toolStrip";
            this.toolStrip.MouseEnter += new System.EventHandler(this.toolStrip_MouseEnter);
            // 
            // toolStrip_btnCancel
            // 
            this.toolStrip_btnCancel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStrip_btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("toolStrip_btnCancel.Image")));
            this.toolStrip_btnCancel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStrip_btnCancel.Name = "toolStrip_btnCancel";
            this.toolStrip_btnCancel.Size = new System.Drawing.Size(23, 22);
            this.toolStrip_btnCancel.Text = "Cancel current operation";
            this.toolStrip_btnCancel.Click += new System.EventHandler(this.toolStrip_btnCancel_Click);
            // 
            // toolStrip_btnHelp
            // 
            this.toolStrip_btnHelp.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStrip_btnHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStrip_btnHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStrip_HelpMenuItem,
            this.toolStrip_AboutMenuItem});
            this.toolStrip_btnHelp.Image = ((System.Drawing.Image)(resources.GetObject("toolStrip_btnHelp.Image")));
            this.toolStrip_btnHelp.Name = "toolStrip_btnHelp";
            this.toolStrip_btnHelp.Size = new System.Drawing.Size(29, 22);
            // 
            // toolStrip_HelpMenuItem
            // 
            this.toolStrip_HelpMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("toolStrip_HelpMenuItem.Image")));
            this.toolStrip_HelpMenuItem.Name = "toolStrip_HelpMenuItem";
            this.toolStrip_HelpMenuItem.Size = new System.Drawing.Size(107, 22);
            this.toolStrip_HelpMenuItem.Text = "Help";
            this.toolStrip_HelpMenuItem.Click += new System.EventHandler(this.toolStrip_HelpMenuItem_Click);
            // 
            // toolStrip_AboutMenuItem
            // 
            this.toolStrip_AboutMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("toolStrip_AboutMenuItem.Image")));
            this.toolStrip_AboutMenuItem.Name = "toolStrip_AboutMenuItem";
            this.toolStrip_AboutMenuItem.Size = new System.Drawing.Size(107, 22);
            this.toolStrip_AboutMenuItem.Text = "About";
            this.toolStrip_AboutMenuItem.Click += new System.EventHandler(this.toolStrip_AboutMenuItem_Click);
            // 
            // gbPullDirection
            // 
            this.gbPullDirection.Controls.Add(this.btnDefinePullDirection);
            this.gbPullDirection.Controls.Add(this.DirectionLbl);
            this.gbPullDirection.Controls.Add(this.cbPullDirection);
            this.gbPullDirection.Controls.Add(this.label1);
            this.gbPullDirection.Controls.Add(this.cbReferenceFrames);
            this.gbPullDirection.ImeMode = System.Windows.Forms.ImeMode.On;
            this.gbPullDirection.Location = new System.Drawing.Point(8, 31);
            this.gbPullDirection.Name = "gbPullDirection";
            this.gbPullDirection.Size = new System.Drawing.Size(271, 106);
            this.gbPullDirection.TabIndex = 0;
            this.gbPullDirection.TabStop = false;
            this.gbPullDirection.Text = "Select Pull Direction";
            // 
            // btnDefinePullDirection
            // 
            this.btnDefinePullDirection.Location = new System.Drawing.Point(140, 68);
            this.btnDefinePullDirection.Name = "btnDefinePullDirection";
            this.btnDefinePullDirection.Size = new System.Drawing.Size(120, 26);
            this.btnDefinePullDirection.TabIndex = 5;
            this.btnDefinePullDirection.Text = "Define Pull Direction";
            this.btnDefinePullDirection.UseVisualStyleBackColor = true;
            this.btnDefinePullDirection.Click += new System.EventHandler(this.btnDefinePullDirection_Click);
            // 
            // DirectionLbl
            // 
            this.DirectionLbl.AutoSize = true;
            this.DirectionLbl.Location = new System.Drawing.Point(151, 21);
            this.DirectionLbl.Name = "DirectionLbl";
            this.DirectionLbl.Size = new System.Drawing.Size(49, 13);
            this.DirectionLbl.TabIndex = 2;
            this.DirectionLbl.Text = "Direction";
            // 
            // cbPullDirection
            // 
            this.cbPullDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPullDirection.FormattingEnabled = true;
            this.cbPullDirection.Items.AddRange(new object[] {
            "Positive Z",
            "Negative Z",
            "Positive Y",
            "Negative Y",
            "Positive X",
            "Negative X"});
            this.cbPullDirection.Location = new System.Drawing.Point(156, 40);
            this.cbPullDirection.Name = "cbPullDirection";
            this.cbPullDirection.Size = new System.Drawing.Size(103, 21);
            this.cbPullDirection.TabIndex = 4;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Reference Frame";
            // 
            // cbReferenceFrames
            // 
            this.cbReferenceFrames.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbReferenceFrames.FormattingEnabled = true;
            this.cbReferenceFrames.Location = new System.Drawing.Point(15, 40);
            this.cbReferenceFrames.Name = "cbReferenceFrames";
            this.cbReferenceFrames.Size = new System.Drawing.Size(132, 21);
            this.cbReferenceFrames.TabIndex = 3;
            // 
            // gbSelectPart
            // 
            this.gbSelectPart.Controls.Add(this.btn3DPickup);
            this.gbSelectPart.Controls.Add(this.stAnalysisProgress);
            this.gbSelectPart.Controls.Add(this.groupBox1);
            this.gbSelectPart.Controls.Add(this.rbtnAllParts);
            this.gbSelectPart.Controls.Add(this.btnEntityForward);
            this.gbSelectPart.Controls.Add(this.btnEntityBack);
            this.gbSelectPart.Controls.Add(this.edEntityCount);
            this.gbSelectPart.Controls.Add(this.stEntityCount);
            this.gbSelectPart.Controls.Add(this.rbtnSelectSurfaces);
            this.gbSelectPart.Controls.Add(this.rbtnSelectParts);
            this.gbSelectPart.Controls.Add(this.computeProgress);
            this.gbSelectPart.Location = new System.Drawing.Point(8, 358);
            this.gbSelectPart.Name = "gbSelectPart";
            this.gbSelectPart.Size = new System.Drawing.Size(271, 153);
            this.gbSelectPart.TabIndex = 21;
            this.gbSelectPart.TabStop = false;
            this.gbSelectPart.Text = "Select Part";
            // 
            // btn3DPickup
            // 
            this.btn3DPickup.Location = new System.Drawing.Point(150, 64);
            this.btn3DPickup.Name = "btn3DPickup";
            this.btn3DPickup.Size = new System.Drawing.Size(100, 26);
            this.btn3DPickup.TabIndex = 32;
            this.btn3DPickup.Text = "Pick in Viewer";
            this.btn3DPickup.UseVisualStyleBackColor = true;
            this.btn3DPickup.Click += new System.EventHandler(this.btn3DPickup_Click);
            // 
            // stAnalysisProgress
            // 
            this.stAnalysisProgress.AutoSize = true;
            this.stAnalysisProgress.Location = new System.Drawing.Point(20, 111);
            this.stAnalysisProgress.Name = "stAnalysisProgress";
            this.stAnalysisProgress.Size = new System.Drawing.Size(89, 13);
            this.stAnalysisProgress.TabIndex = 31;
            this.stAnalysisProgress.Text = "Analysis Progress";
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(9, 93);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(0);
            this.groupBox1.Size = new System.Drawing.Size(252, 10);
            this.groupBox1.TabIndex = 30;
            this.groupBox1.TabStop = false;
            // 
            // rbtnAllParts
            // 
            this.rbtnAllParts.AutoSize = true;
            this.rbtnAllParts.Location = new System.Drawing.Point(24, 22);
            this.rbtnAllParts.Name = "rbtnAllParts";
            this.rbtnAllParts.Size = new System.Drawing.Size(63, 17);
            this.rbtnAllParts.TabIndex = 22;
            this.rbtnAllParts.TabStop = true;
            this.rbtnAllParts.Text = "All Parts";
            this.rbtnAllParts.UseVisualStyleBackColor = true;
            this.rbtnAllParts.CheckedChanged += new System.EventHandler(this.rbtnAllParts_CheckedChanged);
            // 
            // btnEntityForward
            // 
            this.btnEntityForward.Enabled = false;
            this.btnEntityForward.Location = new System.Drawing.Point(227, 35);
            this.btnEntityForward.Name = "btnEntityForward";
            this.btnEntityForward.Size = new System.Drawing.Size(22, 24);
            this.btnEntityForward.TabIndex = 28;
            this.btnEntityForward.Text = ">";
            this.btnEntityForward.UseVisualStyleBackColor = true;
            this.btnEntityForward.Click += new System.EventHandler(this.btnEntityForward_Click);
            // 
            // btnEntityBack
            // 
            this.btnEntityBack.Enabled = false;
            this.btnEntityBack.Location = new System.Drawing.Point(206, 35);
            this.btnEntityBack.Name = "btnEntityBack";
            this.btnEntityBack.Size = new System.Drawing.Size(22, 24);
            this.btnEntityBack.TabIndex = 27;
            this.btnEntityBack.Text = "<";
            this.btnEntityBack.UseVisualStyleBackColor = true;
            this.btnEntityBack.Click += new System.EventHandler(this.btnEntityBack_Click);
            // 
            // edEntityCount
            // 
            this.edEntityCount.Location = new System.Drawing.Point(150, 37);
            this.edEntityCount.Name = "edEntityCount";
            this.edEntityCount.ReadOnly = true;
            this.edEntityCount.Size = new System.Drawing.Size(54, 20);
            this.edEntityCount.TabIndex = 26;
            this.edEntityCount.Text = "0";
            this.edEntityCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // stEntityCount
            // 
            this.stEntityCount.AutoSize = true;
            this.stEntityCount.Location = new System.Drawing.Point(147, 19);
            this.stEntityCount.Name = "stEntityCount";
            this.stEntityCount.Size = new System.Drawing.Size(64, 13);
            this.stEntityCount.TabIndex = 25;
            this.stEntityCount.Text = "Entity Count";
            // 
            // rbtnSelectSurfaces
            // 
            this.rbtnSelectSurfaces.AutoSize = true;
            this.rbtnSelectSurfaces.Location = new System.Drawing.Point(24, 70);
            this.rbtnSelectSurfaces.Name = "rbtnSelectSurfaces";
            this.rbtnSelectSurfaces.Size = new System.Drawing.Size(100, 17);
            this.rbtnSelectSurfaces.TabIndex = 24;
            this.rbtnSelectSurfaces.TabStop = true;
            this.rbtnSelectSurfaces.Text = "Select Surfaces";
            this.rbtnSelectSurfaces.UseVisualStyleBackColor = true;
            this.rbtnSelectSurfaces.CheckedChanged += new System.EventHandler(this.rbtnSelectSurfaces_CheckedChanged);
            // 
            // rbtnSelectParts
            // 
            this.rbtnSelectParts.AutoSize = true;
            this.rbtnSelectParts.Location = new System.Drawing.Point(24, 45);
            this.rbtnSelectParts.Name = "rbtnSelectParts";
            this.rbtnSelectParts.Size = new System.Drawing.Size(82, 17);
            this.rbtnSelectParts.TabIndex = 23;
            this.rbtnSelectParts.TabStop = true;
            this.rbtnSelectParts.Text = "Select Parts";
            this.rbtnSelectParts.UseVisualStyleBackColor = true;
            this.rbtnSelectParts.CheckedChanged += new System.EventHandler(this.rbtnSelectParts_CheckedChanged);
            // 
            // computeProgress
            // 
            this.computeProgress.Location = new System.Drawing.Point(16, 130);
            this.computeProgress.Name = "computeProgress";
            this.computeProgress.Size = new System.Drawing.Size(240, 10);
            this.computeProgress.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.computeProgress.TabIndex = 29;
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(205, 580);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 26);
            this.btnClose.TabIndex = 35;
            this.btnClose.Text = "Cancel";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // gbView
            // 
            this.gbView.Controls.Add(this.btnRestoreView);
            this.gbView.Controls.Add(this.btnCreateView);
            this.gbView.Location = new System.Drawing.Point(8, 517);
            this.gbView.Name = "gbView";
            this.gbView.Size = new System.Drawing.Size(271, 58);
            this.gbView.TabIndex = 30;
            this.gbView.TabStop = false;
            this.gbView.Text = "Views";
            // 
            // btnRestoreView
            // 
            this.btnRestoreView.Location = new System.Drawing.Point(137, 19);
            this.btnRestoreView.Name = "btnRestoreView";
            this.btnRestoreView.Size = new System.Drawing.Size(115, 26);
            this.btnRestoreView.TabIndex = 32;
            this.btnRestoreView.Text = "Restore View";
            this.btnRestoreView.UseVisualStyleBackColor = true;
            this.btnRestoreView.Click += new System.EventHandler(this.btnRestoreView_Click);
            // 
            // btnCreateView
            // 
            this.btnCreateView.Location = new System.Drawing.Point(17, 19);
            this.btnCreateView.Name = "btnCreateView";
            this.btnCreateView.Size = new System.Drawing.Size(115, 26);
            this.btnCreateView.TabIndex = 31;
            this.btnCreateView.Text = "Create View";
            this.btnCreateView.UseVisualStyleBackColor = true;
            this.btnCreateView.Click += new System.EventHandler(this.btnCreateView_Click);
            // 
            // btnAnalyze
            // 
            this.btnAnalyze.Location = new System.Drawing.Point(53, 580);
            this.btnAnalyze.Name = "btnAnalyze";
            this.btnAnalyze.Size = new System.Drawing.Size(75, 26);
            this.btnAnalyze.TabIndex = 33;
            this.btnAnalyze.Text = "Analyze";
            this.btnAnalyze.UseVisualStyleBackColor = true;
            this.btnAnalyze.Click += new System.EventHandler(this.btnAnalyze_Click);
            // 
            // btnReset
            // 
            this.btnReset.Location = new System.Drawing.Point(129, 580);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(75, 26);
            this.btnReset.TabIndex = 34;
            this.btnReset.Text = "Reset";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // gbDraftAngle
            // 
            this.gbDraftAngle.Controls.Add(this.groupBox5);
            this.gbDraftAngle.Controls.Add(this.chkGradient);
            this.gbDraftAngle.Controls.Add(this.stLimitMin);
            this.gbDraftAngle.Controls.Add(this.stLimitMax);
            this.gbDraftAngle.Controls.Add(this.stDeltaDraftAngle);
            this.gbDraftAngle.Controls.Add(this.rbtnParting);
            this.gbDraftAngle.Controls.Add(this.numDeltaUpper);
            this.gbDraftAngle.Controls.Add(this.rbtnLimit);
            this.gbDraftAngle.Controls.Add(this.numLimitMax);
            this.gbDraftAngle.Controls.Add(this.numDeltaLower);
            this.gbDraftAngle.Controls.Add(this.rbtnDelta);
            this.gbDraftAngle.Controls.Add(this.numLimitMin);
            this.gbDraftAngle.Controls.Add(this.numDeltaDraftAngle);
            this.gbDraftAngle.Controls.Add(this.stDeltaUpper);
            this.gbDraftAngle.Controls.Add(this.stDeltaLower);
            this.gbDraftAngle.ImeMode = System.Windows.Forms.ImeMode.On;
            this.gbDraftAngle.Location = new System.Drawing.Point(8, 140);
            this.gbDraftAngle.Margin = new System.Windows.Forms.Padding(0);
            this.gbDraftAngle.Name = "gbDraftAngle";
            this.gbDraftAngle.Padding = new System.Windows.Forms.Padding(0);
            this.gbDraftAngle.Size = new System.Drawing.Size(271, 215);
            this.gbDraftAngle.TabIndex = 20;
            this.gbDraftAngle.TabStop = false;
            this.gbDraftAngle.Text = "Select Draft Angle";
            // 
            // groupBox5
            // 
            this.groupBox5.Location = new System.Drawing.Point(9, 155);
            this.groupBox5.Margin = new System.Windows.Forms.Padding(0);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Padding = new System.Windows.Forms.Padding(0);
            this.groupBox5.Size = new System.Drawing.Size(252, 10);
            this.groupBox5.TabIndex = 20;
            this.groupBox5.TabStop = false;
            // 
            // chkGradient
            // 
            this.chkGradient.AutoSize = true;
            this.chkGradient.CheckAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.chkGradient.Location = new System.Drawing.Point(215, 174);
            this.chkGradient.Name = "chkGradient";
            this.chkGradient.Size = new System.Drawing.Size(51, 31);
            this.chkGradient.TabIndex = 19;
            this.chkGradient.Text = "Gradient";
            this.chkGradient.UseVisualStyleBackColor = true;
            this.chkGradient.CheckedChanged += new System.EventHandler(this.chkGradient_CheckedChanged);
            // 
            // stLimitMin
            // 
            this.stLimitMin.AutoSize = true;
            this.stLimitMin.Location = new System.Drawing.Point(40, 75);
            this.stLimitMin.Name = "stLimitMin";
            this.stLimitMin.Size = new System.Drawing.Size(54, 13);
            this.stLimitMin.TabIndex = 14;
            this.stLimitMin.Text = "Min Value";
            // 
            // stLimitMax
            // 
            this.stLimitMax.AutoSize = true;
            this.stLimitMax.Location = new System.Drawing.Point(109, 75);
            this.stLimitMax.Name = "stLimitMax";
            this.stLimitMax.Size = new System.Drawing.Size(57, 13);
            this.stLimitMax.TabIndex = 15;
            this.stLimitMax.Text = "Max Value";
            // 
            // stDeltaDraftAngle
            // 
            this.stDeltaDraftAngle.AutoSize = true;
            this.stDeltaDraftAngle.Location = new System.Drawing.Point(40, 23);
            this.stDeltaDraftAngle.Name = "stDeltaDraftAngle";
            this.stDeltaDraftAngle.Size = new System.Drawing.Size(60, 13);
            this.stDeltaDraftAngle.TabIndex = 7;
            this.stDeltaDraftAngle.Text = "Draft Angle";
            // 
            // rbtnParting
            // 
            this.rbtnParting.AutoSize = true;
            this.rbtnParting.Location = new System.Drawing.Point(19, 131);
            this.rbtnParting.Name = "rbtnParting";
            this.rbtnParting.Size = new System.Drawing.Size(142, 17);
            this.rbtnParting.TabIndex = 18;
            this.rbtnParting.Text = "Parting Line Visualization";
            this.rbtnParting.UseVisualStyleBackColor = true;
            this.rbtnParting.CheckedChanged += new System.EventHandler(this.rbtnParting_CheckedChanged);
            // 
            // numDeltaUpper
            // 
            this.numDeltaUpper.DecimalPlaces = 2;
            this.numDeltaUpper.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.numDeltaUpper.Location = new System.Drawing.Point(181, 40);
            this.numDeltaUpper.Maximum = new decimal(new int[] {
            90,
            0,
            0,
            0});
            this.numDeltaUpper.Name = "numDeltaUpper";
            this.numDeltaUpper.Size = new System.Drawing.Size(65, 20);
            this.numDeltaUpper.TabIndex = 12;
            this.numDeltaUpper.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numDeltaUpper.ValueChanged += new System.EventHandler(this.numDeltaUpper_ValueChanged);
            // 
            // rbtnLimit
            // 
            this.rbtnLimit.AutoSize = true;
            this.rbtnLimit.Location = new System.Drawing.Point(19, 86);
            this.rbtnLimit.Name = "rbtnLimit";
            this.rbtnLimit.Size = new System.Drawing.Size(14, 13);
            this.rbtnLimit.TabIndex = 13;
            this.rbtnLimit.UseVisualStyleBackColor = true;
            this.rbtnLimit.CheckedChanged += new System.EventHandler(this.rbtnLimit_CheckedChanged);
            // 
            // numLimitMax
            // 
            this.numLimitMax.DecimalPlaces = 2;
            this.numLimitMax.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.numLimitMax.Location = new System.Drawing.Point(112, 92);
            this.numLimitMax.Maximum = new decimal(new int[] {
            90,
            0,
            0,
            0});
            this.numLimitMax.Minimum = new decimal(new int[] {
            90,
            0,
            0,
            -2147483648});
            this.numLimitMax.Name = "numLimitMax";
            this.numLimitMax.Size = new System.Drawing.Size(65, 20);
            this.numLimitMax.TabIndex = 17;
            this.numLimitMax.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numLimitMax.ThousandsSeparator = true;
            this.numLimitMax.Value = new decimal(new int[] {
            8,
            0,
            0,
            65536});
            this.numLimitMax.ValueChanged += new System.EventHandler(this.numLimitMax_ValueChanged);
            // 
            // numDeltaLower
            // 
            this.numDeltaLower.DecimalPlaces = 2;
            this.numDeltaLower.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.numDeltaLower.Location = new System.Drawing.Point(112, 40);
            this.numDeltaLower.Maximum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.numDeltaLower.Minimum = new decimal(new int[] {
            90,
            0,
            0,
            -2147483648});
            this.numDeltaLower.Name = "numDeltaLower";
            this.numDeltaLower.Size = new System.Drawing.Size(65, 20);
            this.numDeltaLower.TabIndex = 11;
            this.numDeltaLower.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numDeltaLower.ValueChanged += new System.EventHandler(this.numDeltaLower_ValueChanged);
            // 
            // rbtnDelta
            // 
            this.rbtnDelta.AutoSize = true;
            this.rbtnDelta.Checked = true;
            this.rbtnDelta.Location = new System.Drawing.Point(19, 34);
            this.rbtnDelta.Name = "rbtnDelta";
            this.rbtnDelta.Size = new System.Drawing.Size(14, 13);
            this.rbtnDelta.TabIndex = 6;
            this.rbtnDelta.TabStop = true;
            this.rbtnDelta.UseVisualStyleBackColor = true;
            this.rbtnDelta.CheckedChanged += new System.EventHandler(this.rbtnDelta_CheckedChanged);
            // 
            // numLimitMin
            // 
            this.numLimitMin.DecimalPlaces = 2;
            this.numLimitMin.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.numLimitMin.Location = new System.Drawing.Point(43, 92);
            this.numLimitMin.Maximum = new decimal(new int[] {
            90,
            0,
            0,
            0});
            this.numLimitMin.Minimum = new decimal(new int[] {
            90,
            0,
            0,
            -2147483648});
            this.numLimitMin.Name = "numLimitMin";
            this.numLimitMin.Size = new System.Drawing.Size(65, 20);
            this.numLimitMin.TabIndex = 16;
            this.numLimitMin.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numLimitMin.ValueChanged += new System.EventHandler(this.numLimitMin_ValueChanged);
            // 
            // numDeltaDraftAngle
            // 
            this.numDeltaDraftAngle.DecimalPlaces = 2;
            this.numDeltaDraftAngle.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.numDeltaDraftAngle.Location = new System.Drawing.Point(43, 40);
            this.numDeltaDraftAngle.Maximum = new decimal(new int[] {
            90,
            0,
            0,
            0});
            this.numDeltaDraftAngle.Minimum = new decimal(new int[] {
            90,
            0,
            0,
            -2147483648});
            this.numDeltaDraftAngle.Name = "numDeltaDraftAngle";
            this.numDeltaDraftAngle.Size = new System.Drawing.Size(65, 20);
            this.numDeltaDraftAngle.TabIndex = 10;
            this.numDeltaDraftAngle.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numDeltaDraftAngle.ValueChanged += new System.EventHandler(this.numDeltaDraftAngle_ValueChanged);
            // 
            // stDeltaUpper
            // 
            this.stDeltaUpper.AutoSize = true;
            this.stDeltaUpper.Location = new System.Drawing.Point(177, 23);
            this.stDeltaUpper.Name = "stDeltaUpper";
            this.stDeltaUpper.Size = new System.Drawing.Size(36, 13);
            this.stDeltaUpper.TabIndex = 9;
            this.stDeltaUpper.Text = "Upper";
            // 
            // stDeltaLower
            // 
            this.stDeltaLower.AutoSize = true;
            this.stDeltaLower.Location = new System.Drawing.Point(109, 23);
            this.stDeltaLower.Name = "stDeltaLower";
            this.stDeltaLower.Size = new System.Drawing.Size(36, 13);
            this.stDeltaLower.TabIndex = 8;
            this.stDeltaLower.Text = "Lower";
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem2,
            this.toolStripSeparator1,
            this.toolStripMenuItem4});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(167, 54);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(166, 22);
            this.toolStripMenuItem2.Text = "Expand Surfaces";
            this.toolStripMenuItem2.Click += new System.EventHandler(this.toolStripMenuExpand_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(163, 6);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(166, 22);
            this.toolStripMenuItem4.Text = "Collapse Surfaces";
            this.toolStripMenuItem4.Click += new System.EventHandler(this.toolStripMenuCollapse_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(180, 22);
            this.toolStripMenuItem1.Text = "Expand to Parts";
            this.toolStripMenuItem1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(180, 22);
            this.toolStripMenuItem3.Text = "Collapse to Parts";
            // 
            // assemblyTreeView
            // 
            this.assemblyTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.assemblyTreeView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.assemblyTreeView.ContextMenuStrip = this.contextMenuStrip;
            this.assemblyTreeView.HideSelection = false;
            this.assemblyTreeView.Location = new System.Drawing.Point(285, 0);
            this.assemblyTreeView.Name = "assemblyTreeView";
            this.assemblyTreeView.SelectedNodes = ((System.Collections.ArrayList)(resources.GetObject("assemblyTreeView.SelectedNodes")));
            this.assemblyTreeView.ShowNodeToolTips = true;
            this.assemblyTreeView.Size = new System.Drawing.Size(314, 611);
            this.assemblyTreeView.TabIndex = 5;
            this.assemblyTreeView.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.assemblyTreeView_BeforeCheck);
            // 
            // FormDraftAngleAnalysis
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(599, 611);
            this.Controls.Add(this.gbDraftAngle);
            this.Controls.Add(this.btnReset);
            this.Controls.Add(this.btnAnalyze);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.gbView);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.gbSelectPart);
            this.Controls.Add(this.gbPullDirection);
            this.Controls.Add(this.assemblyTreeView);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormDraftAngleAnalysis";
            this.Padding = new System.Windows.Forms.Padding(7, 1, 7, 0);
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Draft Angle Analysis";
            this.Load += new System.EventHandler(this.FormDraftAngleAnalysis_Load);
            this.Shown += new System.EventHandler(this.FormDraftAngleAnalysis_Shown);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormDraftAngleAnalysis_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormDraftAngleAnalysis_FormClosing);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.gbPullDirection.ResumeLayout(false);
            this.gbPullDirection.PerformLayout();
            this.gbSelectPart.ResumeLayout(false);
            this.gbSelectPart.PerformLayout();
            this.gbView.ResumeLayout(false);
            this.gbDraftAngle.ResumeLayout(false);
            this.gbDraftAngle.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDeltaUpper)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLimitMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDeltaLower)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLimitMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDeltaDraftAngle)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton toolStrip_btnCancel;
        private System.Windows.Forms.ToolStripDropDownButton toolStrip_btnHelp;
        private System.Windows.Forms.GroupBox gbPullDirection;
        private System.Windows.Forms.Label DirectionLbl;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbReferenceFrames;
        /// <summary>
        /// Item order matters: GetPullDirectionVector maps indices 0 to 5 to positive and negative
        /// Z, Y and X of the active frame, so reordering these items changes the computed
        /// direction.
        /// </summary>
        private System.Windows.Forms.ComboBox cbPullDirection;
        private System.Windows.Forms.GroupBox gbSelectPart;
        /// <summary>
        /// Set as the form's CancelButton with DialogResult Cancel, so Escape triggers it. The
        /// analysis and reset completion handlers call PerformClick on it to finish a close that
        /// was deferred while work ran.
        /// </summary>
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.GroupBox gbView;
        private System.Windows.Forms.Button btnRestoreView;
        private System.Windows.Forms.Button btnCreateView;
        private System.Windows.Forms.Button btnDefinePullDirection;
        private System.Windows.Forms.ProgressBar computeProgress;
        private System.Windows.Forms.ToolStripMenuItem toolStrip_HelpMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStrip_AboutMenuItem;
        private System.Windows.Forms.Button btnAnalyze;
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.Button btnEntityForward;
        private System.Windows.Forms.Button btnEntityBack;
        /// <summary>
        /// Read-only. Its text starts at "0" and is compared with "0" throughout the form to enable
        /// or disable Analyze.
        /// </summary>
        private System.Windows.Forms.TextBox edEntityCount;
        private System.Windows.Forms.Label stEntityCount;
        private System.Windows.Forms.RadioButton rbtnSelectSurfaces;
        private System.Windows.Forms.RadioButton rbtnSelectParts;
        private System.Windows.Forms.GroupBox gbDraftAngle;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.CheckBox chkGradient;
        private System.Windows.Forms.Label stLimitMin;
        private System.Windows.Forms.Label stLimitMax;
        private System.Windows.Forms.Label stDeltaDraftAngle;
        private System.Windows.Forms.RadioButton rbtnParting;
        private System.Windows.Forms.NumericUpDown numDeltaUpper;
        private System.Windows.Forms.RadioButton rbtnLimit;
        private System.Windows.Forms.NumericUpDown numLimitMax;
        private System.Windows.Forms.NumericUpDown numDeltaLower;
        private System.Windows.Forms.RadioButton rbtnDelta;
        private System.Windows.Forms.NumericUpDown numLimitMin;
        private System.Windows.Forms.NumericUpDown numDeltaDraftAngle;
        private System.Windows.Forms.Label stDeltaUpper;
        private System.Windows.Forms.Label stDeltaLower;
        private System.Windows.Forms.RadioButton rbtnAllParts;
        private System.Windows.Forms.Label stAnalysisProgress;
        private System.Windows.Forms.GroupBox groupBox1;
        /// <summary>
        /// Placed to the right of the group boxes. ResizeControls widens or narrows the form to
        /// show or hide it, and its selection drives the entity count and the undo history.
        /// </summary>
        private ThreeStateTreeView assemblyTreeView;
        private System.Windows.Forms.Button btn3DPickup;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    }
}
