/*
 * Runs the draft angle analysis window, where the user picks a pull direction from the viewer's
 * reference frames, a draft-angle colour mode and the parts or surfaces to analyse, and the form
 * then colours mesh vertices in the viewer. Settings move between analyzeSettings and the controls
 * through FromSettingsToUI and FromUIToSettings. The shared currentAction tells the pick,
 * combo-box and tree-selection handlers how to react. Analyze and Reset run their bodies on a
 * thread-pool thread through delegate BeginInvoke, and their completion handlers re-enable the
 * controls on the UI thread. shadingNodes remembers shaded nodes so the next run or reset can
 * clear them first.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using Actify.XView3D;

namespace DraftAngleAnalysisPlugin
{
    public partial class FormDraftAngleAnalysis : System.Windows.Forms.Form, IUpdateEvents, ILogsEvents
    {
        #region members
        /// <summary>
        /// Id of the hidden view captured before the first analysis shades anything. It stays -1
        /// until MakeAnalysis creates it, and Restore View applies it.
        /// </summary>
        private int   initialViewID              = -1;
        /// <summary>
        /// Id of the user's named view. It is -1 until the first Create View; after that, each
        /// click deletes the view and recreates it under the same name.
        /// </summary>
        private int   daaViewID                  = -1;
        /// <summary>
        /// Set on load by CreateStartView to the viewer's start view, which is created if
        /// ViewGetStart reports none.
        /// </summary>
        private int   startViewID                = -1;
        /// <summary>
        /// Counter for new frame names. cbReferenceFramesReinitialize resets it to -1 and adds one
        /// per listed frame, which leaves it at the count minus one. CreateReferenceFrame adds one
        /// more, so with three listed frames the new one is named "Pull Direction 3".
        /// </summary>
        private int   numberOfCreatedRefFrame    = -1;
        /// <summary>
        /// When false, FormClosing skips its confirmation question, and the completion handlers
        /// press the cancel button to close the form once a run ends.
        /// </summary>
        public  bool  isNeedAskWhenClose         =  true;
        /// <summary>
        /// Selection history for the Back and Forward buttons. assemblyTreeView_SelectChanges
        /// pushes a copy of each new selection unless currentAction is ChangeSelection.
        /// </summary>
        public  SelUndoRedoProcessor     selUndoRedoProcessor = new SelUndoRedoProcessor();
        public  int   partInstCount;
        /// <summary>
        /// Nodes whose shading mode an analysis changed. The next analysis or a reset restores
        /// their default shading and removes them from the front of the list; Restore View only
        /// empties the list.
        /// </summary>
        private System.Collections.ArrayList shadingNodes     = new System.Collections.ArrayList();
        /// <summary>
        /// Interaction state read by most handlers. It decides what a viewer pick does, whether a
        /// reference-frame combo change activates a frame, and whether a selection change enters
        /// the undo history.
        /// </summary>
        public  Action        currentAction        = Action.None;
        private XView         currentXView  = null;
        /// <summary>
        /// Cleared while FromSettingsToUI sets the controls, so their change handlers return early
        /// instead of writing half-updated values back into analyzeSettings.
        /// </summary>
        private bool          enableProcessChangeEvents = true;
        private enum          tooltipStatus  {isShowing, isHiding};
        /// <summary>
        /// Size and position of the colour bar in gbDraftAngle client coordinates. They are used
        /// both to draw the bar and to hit-test mouse moves and double clicks.
        /// </summary>
        private Size          gradientBarSize;
        private Point         gradientBarPos;
        private GradientBar   gradientBar;
        private ToolTip       colorBarTooltip;
        private ToolTip       tooltipDefineDirection;
        private ToolTip       tooltipPickupFrom3D;
        /// <summary>
        /// While the colour-bar tooltip shows, this timer checks every three seconds whether the
        /// pointer has left the bar, and hides the tooltip if it has.
        /// </summary>
        private System.Windows.Forms.Timer tooltipTimer   = null;
        /// <summary>
        /// During a pick action, this timer switches the viewer's picking type off and back to
        /// PARTS every 350 ms.
        /// </summary>
        private System.Windows.Forms.Timer xViewPickingTimer = null;
        public  AnalyzeSettings             analyzeSettings = null;
        /// <summary>
        /// Polled by the worker threads before each node. Cancel or a confirmed close sets it, and
        /// the completion handlers clear it.
        /// </summary>
        public  bool          isNeedBreakCreateProcess;
        /// <summary>
        /// Narrow form width that fits only the group boxes, measured in the constructor.
        /// </summary>
        private int           normXSize;
        /// <summary>
        /// Designer width including the tree, restored when the tree is shown.
        /// </summary>
        private int           fullXSize;
        /// <summary>
        /// Designer height, used as both the minimum and the maximum height.
        /// </summary>
        private int           normYSize;
        /// <summary>
        /// These two delegates are non-null from the start of an analysis or reset until its
        /// completion handler clears them. Cancel and FormClosing test them to tell whether work is
        /// still running.
        /// </summary>
        private AnalysisDelegate      analysisInvoke;
        private ResetAnalysisDelegate resetAnalysisInvoke;
        #endregion

        #region constructor/destructor/size

        /// <summary>
        /// Order matters here. analyzeSettings must be set before FromSettingsToUI and the gradient
        /// bar read it. InitializeComponent must run before any control is touched. currentXView
        /// must be set before the reference-frame list is filled.
        /// </summary>
        public FormDraftAngleAnalysis(XView xview, AnalyzeSettings settings)
        {
            // restore last form position
            Point loc = new Point();
            // Uses the saved window position when the profile loads; otherwise the form is centred
            // on its parent.
            if (SettingsProfileProcessor.LoadProfile(ref loc))
                Location = new Point(loc.X, loc.Y);
            else StartPosition = FormStartPosition.CenterParent;

            // init main parameters
            analyzeSettings = settings;

            InitializeComponent();

            // setting some settings for components
            assemblyTreeView.ImageList = CreateTreeViewImageList();
            currentXView = xview;

            // from and to UI settings
            FromSettingsToUI();

            // disable the rollback toolbottons
            btnRestoreView.Enabled = false;

            // intialize timers that will used for appearing tooltips and block old xview viewer picking
            tooltipTimer = new System.Windows.Forms.Timer();
            tooltipTimer.Interval = 3000; // 3 second
            tooltipTimer.Tick += new EventHandler(tooltipTimer_Tick);

            xViewPickingTimer = new System.Windows.Forms.Timer();
            xViewPickingTimer.Interval = 350;
            xViewPickingTimer.Tick += new EventHandler(xViewPickingTimer_Tick);

            // size of gradient bar
            gradientBarSize = new Size(chkGradient.Bounds.X - (rbtnParting.Bounds.X * 2), chkGradient.Bounds.Height / 3);
            // position of gradient bar
            gradientBarPos = new Point(rbtnParting.Bounds.X, chkGradient.Bounds.Y + (chkGradient.Bounds.Height / 5));
            // creation of gradient bar object
            gradientBar = new GradientBar(gradientBarSize);
            // Builds the bar's colours from the loaded settings before the first paint. Each later
            // change that affects colours calls this again.
            gradientBar.gradientBar_Update(gradientBarSize, analyzeSettings);

            colorBarTooltip = new ToolTip();
            colorBarTooltip.ToolTipTitle = "Change Color";
            colorBarTooltip.SetToolTip(gbDraftAngle, "Double click on the color bar to change colors");
            // The tooltip's Tag holds a tooltipStatus used as a flag, so the mouse-move handler
            // shows the tooltip only once each time the pointer enters the bar.
            colorBarTooltip.Tag = tooltipStatus.isHiding;

            tooltipDefineDirection = new ToolTip();
            tooltipDefineDirection.ToolTipTitle = "Define Pull Direction";
            tooltipDefineDirection.SetToolTip(btnDefinePullDirection, "Define a pull direction as surface normal on a picked point.\r\nA new reference frame will be defined with the positive Z"
                                                                    + "\r\nas the pull direction.");

            tooltipPickupFrom3D = new ToolTip();
            tooltipPickupFrom3D.ToolTipTitle = "Pick in Viewer";
            tooltipPickupFrom3D.SetToolTip(btn3DPickup, "Pick up a part or surface at the clicked point.\r\nUse 'Cancel current operation' button to return to the DAA plug-in.");

            // advice to log event
            LogEvents.Advise(this);

            // advice to update event progress
            UpdateProgresssEvents.Advise(this);

            // to block new selections when doing some delegating process
            assemblyTreeView.selectchangesEvent += new MultiSelectTreeView.EngineMSTSelectChangesEventHandler(assemblyTreeView_SelectChanges);

            // parameter, which controls abort create process
            isNeedBreakCreateProcess = false;
            {
                // Narrow width is the pull-direction box plus equal margins on both sides plus the
                // window frame. With the designer's box at X 8 and width 271, that is 287 plus the
                // frame.
                normXSize = gbPullDirection.Bounds.Width + gbPullDirection.Bounds.X * 2 + (Bounds.Width - ClientSize.Width);
                // Read while the designer's AutoSize is still on, so this is the full width that
                // includes the tree.
                fullXSize = Size.Width;
                normYSize = Size.Height;
                // The minimum is the narrow width at full height, so the group boxes are never cut
                // off.
                MinimumSize = new Size(normXSize, normYSize);

                // Stretches the toolbar across the width of the group boxes, so its right-aligned
                // help button lines up with their right edge.
                toolStrip.Size = new Size(gbPullDirection.Bounds.Width, toolStrip.Height);
                toolStrip.Location = new Point(gbPullDirection.Bounds.X, toolStrip.Bounds.Y);

                // Applies the size limits that match the tree's initial visibility.
                ResizeControls();
                // AutoSize is turned off only after the sizes are measured, so later Size changes
                // made by ResizeControls stay in effect.
                AutoSize = false;
                // Subscribed after FromSettingsToUI and while currentAction is None, so filling
                // the reference-frame list below selects index 0 without activating a frame.
                SignToUIEvents();
                // to give initial sets of reference frame box to the pull direction box
                cbReferenceFramesReinitialize();
            }
        }

        /// <summary>
        /// Sets the form's size limits from the tree's visibility. With the tree shown, the width
        /// may grow to 1680. With it hidden, the maximum equals the narrow minimum, so the window
        /// shrinks to the group boxes. Height is pinned to normYSize either way.
        /// </summary>
        void ResizeControls()
        {
            int maxXSize = normXSize;
            if (assemblyTreeView.Visible)
            {
                maxXSize = 1680;
            }

            int maxYSize = normYSize;
            MaximumSize = new Size(maxXSize, maxYSize);

            if (assemblyTreeView.Visible)
            {
                // Only a form sitting exactly at the narrow width is widened to fullXSize; any
                // other width is kept.
                if (Size.Width == normXSize)
                {
                    Size = new Size(fullXSize, Size.Height);
                }
            }
        }

        internal TreeView AssemblyTreeView
        {
            get { return assemblyTreeView; }
        }
        #endregion

        #region UI_EVENTS

        /// <summary>
        /// Wires handlers that the designer doesn't set: reference-frame activation, colour-bar
        /// hover, and Escape, Tab and arrow-key handling for the numeric boxes and draft-angle
        /// radios.
        /// </summary>
        private void SignToUIEvents()
        {
            cbReferenceFrames.SelectedIndexChanged += new EventHandler(cbReferenceFrames_SelectedIndexChanged);
            cbReferenceFrames.MouseDown += new MouseEventHandler(cbReferenceFrames_MouseDown);
            cbReferenceFrames.KeyDown += new KeyEventHandler(cbReferenceFrames_KeyDown);
            gbDraftAngle.MouseMove += new MouseEventHandler(gbSelectDraftAngle_MouseMove);
            numDeltaDraftAngle.GotFocus += new EventHandler(numCtrl_GotFocus);
            numDeltaLower.GotFocus += new EventHandler(numCtrl_GotFocus);
            numDeltaUpper.GotFocus += new EventHandler(numCtrl_GotFocus);
            numLimitMin.GotFocus += new EventHandler(numCtrl_GotFocus);
            numLimitMax.GotFocus += new EventHandler(numCtrl_GotFocus);
            numDeltaDraftAngle.KeyUp += new KeyEventHandler(numCtrl_KeyUp);
            numDeltaLower.KeyUp += new KeyEventHandler(numCtrl_KeyUp);
            numDeltaUpper.KeyUp += new KeyEventHandler(numCtrl_KeyUp);
            numLimitMin.KeyUp += new KeyEventHandler(numCtrl_KeyUp);
            numLimitMax.KeyUp += new KeyEventHandler(numCtrl_KeyUp);
            rbtnDelta.KeyUp += new KeyEventHandler(rbtnCtrl_KeyUp);
            rbtnLimit.KeyUp += new KeyEventHandler(rbtnCtrl_KeyUp);
            rbtnParting.KeyUp += new KeyEventHandler(rbtnCtrl_KeyUp);            
        }

        /// <summary>
        /// Copies analyzeSettings into the controls. Each radio group is set explicitly both ways.
        /// An enum value matching no case leaves that group as it was.
        /// </summary>
        private void FromSettingsToUI()
        {
            // Suppresses the change handlers while the controls are set. The re-enable at the end
            // must not be skipped, or every later edit would be ignored by those handlers.
            enableProcessChangeEvents = false;
            // read select part or surface radio button
            switch (analyzeSettings.typeDraftAngle)
            {
                case DraftAngleType.typeDelta:
                    rbtnDelta.Checked = true;
                    rbtnLimit.Checked = false;
                    rbtnParting.Checked = false;
                    break;
                case DraftAngleType.typeLimit:
                    rbtnLimit.Checked = true;
                    rbtnDelta.Checked = false;
                    rbtnParting.Checked = false;
                    break;
                case DraftAngleType.typeParting:
                    rbtnParting.Checked = true;
                    rbtnDelta.Checked = false;
                    rbtnLimit.Checked = false;
                    break;
            }

            // read parameters for specified radio button
            numDeltaDraftAngle.Value  = analyzeSettings.deltaDraftAngle;
            numDeltaLower.Value       = analyzeSettings.deltaLower;
            numDeltaUpper.Value       = analyzeSettings.deltaUpper;
            numLimitMin.Value         = analyzeSettings.limitMin;
            numLimitMax.Value         = analyzeSettings.limitMax;
            
            // read gradient settings
            chkGradient.Checked       = analyzeSettings.isGradient;

            // read select part types
            switch (analyzeSettings.typeSelParts)
            {
                case SelectPartType.typeAllParts:
                    rbtnAllParts.Checked      = true;
                    rbtnSelectParts.Checked   = false;
                    rbtnSelectSurfaces.Checked= false;
                    break;
                case SelectPartType.typeSelectParts:
                    rbtnSelectParts.Checked   = true;
                    rbtnAllParts.Checked      = false;
                    rbtnSelectSurfaces.Checked= false;
                    break;
                case SelectPartType.typeSelectSurfaces:
                    rbtnSelectSurfaces.Checked= true;
                    rbtnAllParts.Checked      = false;
                    rbtnSelectParts.Checked   = false;
                    break;
            }

            enableProcessChangeEvents = true;
        }

        /// <summary>
        /// Writes every control back into analyzeSettings, so any single handler can call it after
        /// its own change. If no radio in a group is checked, that setting keeps its previous
        /// value.
        /// </summary>
        private void FromUIToSettings()
        {
            // write select part or surface radio button
            if (rbtnDelta.Checked == true)
                analyzeSettings.typeDraftAngle = DraftAngleType.typeDelta;
            else if (rbtnLimit.Checked == true)
                analyzeSettings.typeDraftAngle = DraftAngleType.typeLimit;
            else if (rbtnParting.Checked == true)
                analyzeSettings.typeDraftAngle = DraftAngleType.typeParting;

            // write parameters for specified radio button
            analyzeSettings.deltaDraftAngle = numDeltaDraftAngle.Value;
            analyzeSettings.deltaLower      = numDeltaLower.Value;
            analyzeSettings.deltaUpper      = numDeltaUpper.Value;
            analyzeSettings.limitMin        = numLimitMin.Value;
            analyzeSettings.limitMax        = numLimitMax.Value;

            // write gradient settings
            analyzeSettings.isGradient = chkGradient.Checked;

            // write select part types
            if (rbtnAllParts.Checked == true)
                analyzeSettings.typeSelParts = SelectPartType.typeAllParts;
            else if (rbtnSelectParts.Checked == true)
                analyzeSettings.typeSelParts = SelectPartType.typeSelectParts;
            else if (rbtnSelectSurfaces.Checked == true)
                analyzeSettings.typeSelParts = SelectPartType.typeSelectSurfaces;
        }
        #endregion

        #region UI_Toolbuttons_Handlers

        /// <summary>
        /// Focuses the form when the pointer enters the toolbar and the form isn't already focused.
        /// </summary>
        private void toolStrip_MouseEnter(object sender, System.EventArgs e)
        {
            if (this.Focused == false) this.Focus();
        }

        /// <summary>
        /// With no interactive action, or while an analysis or reset runs, this only raises the break
        /// flag, and only if an analysis or reset delegate exists. Any other action goes to
        /// BreakPickupProcessing.
        /// </summary>
        private void toolStrip_btnCancel_Click(object sender, System.EventArgs e)
        {
            // The worker threads test the break flag only before each node, so a run stops after
            // the node in progress and then reports a break.
            if (currentAction == Action.None || currentAction == Action.AnayzeProcess)
            {
                if (analysisInvoke != null || resetAnalysisInvoke != null)
                    isNeedBreakCreateProcess = true;
            }
            else BreakPickupProcessing();
        }

        private void toolStrip_HelpMenuItem_Click(object sender, System.EventArgs e)
        {
            // The help file is looked up by name through StartupPath.CombineWithModulePath. When
            // the file doesn't exist, an error box shows the full path instead.
            string chmPath = StartupPath.CombineWithModulePath("Draft Angle Analysis.chm");
            if (System.IO.File.Exists(chmPath) == true)
            {
                System.Windows.Forms.Help.ShowHelp(this, chmPath);
            }
            else
                System.Windows.Forms.MessageBox.Show("Unable to retrieve help file\r\n\r\n"
                    + chmPath, "Error opening Help file", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
        }

        private void toolStrip_AboutMenuItem_Click(object sender, System.EventArgs e)
        {
            // TopMost is turned off while the About box is open, then restored to its earlier
            // value.
            bool currentTopMost = TopMost;

            TopMost = false;
            AboutDlg aboutDlg = new AboutDlg();
            aboutDlg.ShowDialog();
            // Disposed as soon as the modal dialog closes.
            aboutDlg.Dispose();
            TopMost = currentTopMost;
        }
        #endregion

        #region pull_direction

        /// <summary>
        /// Rebuilds the list and resets the selection to the first frame and Positive Z.
        /// </summary>
        private void cbReferenceFramesReinitialize()
        {
            this.cbReferenceFramesReinitialize(true);
        }

        /// <summary>
        /// Repopulates the reference-frame combo from the viewer, adding one XViewReferenceFrameId
        /// per frame in collection order. With resetSelect false, the cleared list is left with no
        /// selection for the caller to set.
        /// </summary>
        private void cbReferenceFramesReinitialize(bool resetSelect)
        {
            cbReferenceFrames.Items.Clear();
            // Restarted at -1 so the loop below leaves it at the listed count minus one.
            numberOfCreatedRefFrame = -1;

            ISF_ReferenceFrame foraRefFrame;
            foreach (object refFrame in currentXView.ReferenceFrames)
            {
                foraRefFrame = (ISF_ReferenceFrame)refFrame;
                numberOfCreatedRefFrame++;
                cbReferenceFrames.Items.Add(new XViewReferenceFrameId(foraRefFrame.UserID, foraRefFrame.id));
            }
            if (resetSelect == true)
            {
                // Setting the index raises SelectedIndexChanged. That activates the first frame
                // only when the caller has set currentAction to ReferenceFrameActivate or
                // ReferenceFrameRemove.
                cbReferenceFrames.SelectedIndex = 0;
                cbPullDirection.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// A mouse or key press on the combo marks the next index change as the user's choice, so
        /// SelectedIndexChanged then activates that frame.
        /// </summary>
        private void cbReferenceFrames_MouseDown(object sender, MouseEventArgs e)
        {
            currentAction = Action.ReferenceFrameActivate;
        }

        private void cbReferenceFrames_KeyDown(object sender, KeyEventArgs e)
        {
            currentAction = Action.ReferenceFrameActivate;
        }

        /// <summary>
        /// Makes the chosen frame visible and active in the viewer. This happens only for user
        /// choices or after a removal; refills made under any other action leave the viewer alone.
        /// </summary>
        private void cbReferenceFrames_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (currentAction == Action.ReferenceFrameActivate || currentAction == Action.ReferenceFrameRemove)
            {
                // The as-cast yields null when nothing is selected, and the handler then stops.
                XViewReferenceFrameId xViewRef = cbReferenceFrames.SelectedItem as XViewReferenceFrameId;
                if (xViewRef == null)
                    return;

                // The frame is looked up again by id, since the combo item holds only the frame's
                // user id and id.
                SF_ReferenceFrame activate = currentXView.ReferenceFrames.GetFromID(xViewRef.Id) as SF_ReferenceFrame;
                activate.Visible = true;
                activate.Active = true;
            }
        }

        private void btnDefinePullDirection_Click(object sender, EventArgs e)
        {
            // The next pick in the viewer defines the new frame (see currentXView_Picked).
            BreakPickupProcessing();
            currentAction = Action.CreatePullDirection;
            // Until BreakPickupProcessing stops it, the timer keeps resetting the viewer's picking
            // type to PARTS.
            xViewPickingTimer.Start();
        }

        /// <summary>
        /// Ends a pull-direction or pick action: no more picking in the viewer.
        /// </summary>
        private void BreakPickupProcessing()
        {
            // Called before each new pick action, after a pull-direction pick, and from Cancel,
            // analysis start and FormClosing, so at most one pick action is live at a time.
            xViewPickingTimer.Stop();
            currentXView.PickingType("NONE");
            // With the action at None, later ticks and picks do nothing.
            currentAction = Action.None;
        }

        /// <summary>
        /// Runs on the UI thread every 350 ms; outside the two pick actions it does nothing.
        /// </summary>
        void xViewPickingTimer_Tick(object sender, EventArgs e)
        {
            if (currentAction == Action.CreatePullDirection || currentAction == Action.PickupFrom3D)
            {
                // skip old picking type (add bugfix in api)
                currentXView.PickingType("NONE");

                // set new picking type
                currentXView.PickingType("PARTS");
            }
        }
        #endregion

        #region draft_angle
        /// <summary>
        /// CheckedChanged fires for both the radio being checked and the one being unchecked, so
        /// one click runs this update twice; the second pass writes the same state. Each pass saves
        /// the settings, recomputes the colour bar and repaints the group box.
        /// </summary>
        private void rbtnDelta_CheckedChanged(object sender, EventArgs e)
        {
            // Returns while FromSettingsToUI is filling the controls, so the settings aren't
            // rewritten mid-update.
            if (enableProcessChangeEvents == false) return;
            UpdateSelectDraftAngleUI();
            FromUIToSettings();
            gradientBar.gradientBar_Update(gradientBarSize, analyzeSettings);
            gbDraftAngle.Invalidate();
        }

        /// <summary>
        /// Same steps as rbtnDelta_CheckedChanged.
        /// </summary>
        private void rbtnLimit_CheckedChanged(object sender, EventArgs e)
        {
            if (enableProcessChangeEvents == false) return;
            UpdateSelectDraftAngleUI();
            FromUIToSettings();
            gradientBar.gradientBar_Update(gradientBarSize, analyzeSettings);
            gbDraftAngle.Invalidate();
        }

        /// <summary>
        /// Same steps as rbtnDelta_CheckedChanged.
        /// </summary>
        private void rbtnParting_CheckedChanged(object sender, EventArgs e)
        {
            if (enableProcessChangeEvents == false) return;
            UpdateSelectDraftAngleUI();
            FromUIToSettings();
            gradientBar.gradientBar_Update(gradientBarSize, analyzeSettings);
            gbDraftAngle.Invalidate();
        }

        /// <summary>
        /// Gradient colouring is offered only in Delta and Limit modes. In Parting mode the
        /// checkbox is disabled but keeps its checked state.
        /// </summary>
        private void UpdateSelectDraftAngleUI()
        {
            this.chkGradient.Enabled = (!rbtnDelta.Checked && !rbtnLimit.Checked) ? false : true;
        }

        /// <summary>
        /// Shows the colour-bar hint when the pointer enters the bar, placed half a cursor to the
        /// right and one cursor below. The bounds test is strict, so the bar's edge pixels count as
        /// outside. Leaving the bar over the group box hides the hint at once; otherwise the timer
        /// hides it.
        /// </summary>
        private void gbSelectDraftAngle_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Point clientPosition = gbDraftAngle.PointToClient(Control.MousePosition);
            bool isInside = ((clientPosition.X > gradientBarPos.X) && (clientPosition.X < (gradientBarPos.X + gradientBarSize.Width))
                             && (clientPosition.Y > gradientBarPos.Y) && (clientPosition.Y < (gradientBarPos.Y + gradientBarSize.Height))) ? true : false;
            if (isInside == true)
            {
                // The Tag check means repeated moves inside the bar don't restart the tooltip or
                // the timer.
                if ((tooltipStatus)colorBarTooltip.Tag == tooltipStatus.isHiding)
                {
                    colorBarTooltip.Tag = tooltipStatus.isShowing;
                    colorBarTooltip.Show("Double click to change the colors", gbDraftAngle, new Point(clientPosition.X + Cursor.Size.Width / 2, clientPosition.Y + Cursor.Size.Height));
                    tooltipTimer.Start();
                }
            }
            else
            {
                colorBarTooltip.Tag = tooltipStatus.isHiding;
                colorBarTooltip.Hide(gbDraftAngle);
            }
        }

        /// <summary>
        /// Converts the double-click point to a colour slot with getColorID and lets the user edit
        /// that colour in a ColorDialog. Cancelling the dialog leaves the settings untouched.
        /// </summary>
        private void gbSelectDraftAngle_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Point clientPosition = gbDraftAngle.PointToClient(Control.MousePosition);
            bool isInside = ((clientPosition.X > gradientBarPos.X) && (clientPosition.X < (gradientBarPos.X + gradientBarSize.Width))
                             && (clientPosition.Y > gradientBarPos.Y) && (clientPosition.Y < (gradientBarPos.Y + gradientBarSize.Height))) ? true : false;
            if (isInside == true)
            {
                // The point is made relative to the bar's top-left corner; for example, a click at
                // (30, 185) with the bar at (19, 180) becomes (11, 5).
                int colorID = gradientBar.getColorID(new Point(clientPosition.X - gradientBarPos.X, clientPosition.Y - gradientBarPos.Y), analyzeSettings);
                ColorDialog colDialog = new ColorDialog();
                colDialog.Color   = analyzeSettings.colors.color[colorID];
                DialogResult res  = colDialog.ShowDialog();
                // Any result other than OK leaves the colour unchanged.
                if (res != DialogResult.OK) return;
                analyzeSettings.colors.color[colorID]    = colDialog.Color;
                gradientBar.gradientBar_Update(gradientBarSize, analyzeSettings);
                gbDraftAngle.Invalidate();
            }
        }

        /// <summary>
        /// Paint is wired in the Load handler, so the bar is drawn only when a viewer is connected.
        /// </summary>
        private void gbSelectDraftAngle_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // draw the gradient bar on the gb selectdraftangle box
            gradientBar.gradientBar_Draw(e, gradientBarPos, analyzeSettings);
        }

        /// <summary>
        /// Hides a showing tooltip once the pointer is outside the bar, then stops the timer. If
        /// the tooltip is already hidden, the timer just stops.
        /// </summary>
        private void tooltipTimer_Tick(object sender, EventArgs e)
        {
            if ((tooltipStatus)colorBarTooltip.Tag == tooltipStatus.isShowing)
            {
                Point clientPosition = gbDraftAngle.PointToClient(Control.MousePosition);
                bool isInside = ((clientPosition.X > gradientBarPos.X) && (clientPosition.X < (gradientBarPos.X + gradientBarSize.Width))
                                 && (clientPosition.Y > gradientBarPos.Y) && (clientPosition.Y < (gradientBarPos.Y + gradientBarSize.Height))) ? true : false;
                if (isInside == false)
                {
                    tooltipTimer.Stop();
                    colorBarTooltip.Tag = tooltipStatus.isHiding;
                    colorBarTooltip.Hide(gbDraftAngle);
                }
            }
            else
                tooltipTimer.Stop();
        }

        /// <summary>
        /// These value handlers only save and repaint; the colour bar isn't recomputed. The repaint
        /// happens only when Delta mode is selected.
        /// </summary>
        private void numDeltaDraftAngle_ValueChanged(object sender, EventArgs e)
        {
            if (enableProcessChangeEvents == false) return;
            FromUIToSettings();
            if (rbtnDelta.Checked == true) gbDraftAngle.Invalidate();
        }

        private void numDeltaLower_ValueChanged(object sender, EventArgs e)
        {
            if (enableProcessChangeEvents == false) return;
            FromUIToSettings();
            if (rbtnDelta.Checked == true) gbDraftAngle.Invalidate();
        }

        private void numDeltaUpper_ValueChanged(object sender, EventArgs e)
        {
            if (enableProcessChangeEvents == false) return;
            FromUIToSettings();
            if (rbtnDelta.Checked == true) gbDraftAngle.Invalidate();
        }

        /// <summary>
        /// Keeps min at or below max. For example, with max 0.80 and min entered as 1.00, min is
        /// set to 0.80 and the handler returns. That assignment raises ValueChanged again, which
        /// passes the check and saves the value.
        /// </summary>
        private void numLimitMin_ValueChanged(object sender, EventArgs e)
        {
            if (enableProcessChangeEvents == false) return;
            if (numLimitMin.Value > numLimitMax.Value)
            { numLimitMin.Value = numLimitMax.Value; return; }
            FromUIToSettings();
            if (rbtnLimit.Checked == true) gbDraftAngle.Invalidate();
        }

        /// <summary>
        /// Mirror of the min rule: a max below min is raised to min, and the re-raised event saves
        /// it.
        /// </summary>
        private void numLimitMax_ValueChanged(object sender, EventArgs e)
        {
            if (enableProcessChangeEvents == false) return;
            if (numLimitMax.Value < numLimitMin.Value)
            { numLimitMax.Value = numLimitMin.Value; return; }
            FromUIToSettings();
            if (rbtnLimit.Checked == true) gbDraftAngle.Invalidate();
        }

        /// <summary>
        /// Turning gradient on or off changes the bar's colours, so the bar is recomputed before
        /// repainting.
        /// </summary>
        private void chkGradient_CheckedChanged(object sender, EventArgs e)
        {
            if (enableProcessChangeEvents == false) return;
            FromUIToSettings();
            gradientBar.gradientBar_Update(gradientBarSize, analyzeSettings);
            gbDraftAngle.Invalidate();
        }

        /// <summary>
        /// The value each numeric box had when it gained focus, restored on Escape.
        /// </summary>
        private decimal oldNumValue;
        private void numCtrl_GotFocus(object sender, EventArgs e)
        {
            oldNumValue = (sender as NumericUpDown).Value;
        }

        /// <summary>
        /// Tab moves focus in a fixed order chosen by control name: Draft Angle, Lower, Upper, then
        /// the Delta radio; and Min, Max, then the Limit radio. Escape restores the value from
        /// focus time, which raises ValueChanged and saves it.
        /// </summary>
        private void numCtrl_KeyUp(object sender, KeyEventArgs e)
        {
            // Num up works same as Tab
            switch (e.KeyCode)
            {
                case Keys.Tab:
                    switch ((sender as NumericUpDown).Name)
                    {
                        case "numDeltaDraftAngle":
                            numDeltaLower.Focus();
                            break;
                        case "numDeltaLower":
                            numDeltaUpper.Focus();
                            break;
                        case "numDeltaUpper":
                            rbtnDelta.Focus();
                            break;
                        case "numLimitMin":
                            numLimitMax.Focus();
                            break;
                        case "numLimitMax":
                            rbtnLimit.Focus();
                            break;
                        default:
                            break;
                    }
                    break;
                case Keys.Escape:
                    (sender as NumericUpDown).Value = oldNumValue;
                    break;
                default :
                    break;
            }
        }

        /// <summary>
        /// Arrow keys cycle the draft-angle mode: Down goes Delta, Limit, Parting, Delta, and Up
        /// goes the reverse. Each Checked change runs the mode handlers, which save the setting.
        /// Tab from Delta or Limit moves to that mode's first numeric box.
        /// </summary>
        private void rbtnCtrl_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Tab:
                    switch ((sender as RadioButton).Name)
                    {
                        case "rbtnDelta":
                            numDeltaDraftAngle.Focus();
                            break;
                        case "rbtnLimit":
                            numLimitMin.Focus();
                            break;
                        default:
                            break;
                    }
                    break;
                case Keys.Up:
                    switch ((sender as RadioButton).Name)
                    {
                        case "rbtnDelta":
                            rbtnDelta.Checked = false;
                            rbtnLimit.Checked = false;
                            rbtnParting.Checked = true;
                            rbtnParting.Focus();
                            break;
                        case "rbtnLimit":
                            rbtnParting.Checked = false;
                            rbtnLimit.Checked = false;
                            rbtnDelta.Checked = true;
                            rbtnDelta.Focus();
                            break;
                        case "rbtnParting":
                            rbtnDelta.Checked = false;
                            rbtnParting.Checked = false;
                            rbtnLimit.Checked = true;
                            rbtnLimit.Focus();
                            break;
                        default:
                            break;
                    }
                    break;
                case Keys.Down:
                    switch ((sender as RadioButton).Name)
                    {
                        case "rbtnDelta":
                            rbtnDelta.Checked = false;
                            rbtnParting.Checked = false;
                            rbtnLimit.Checked = true;
                            rbtnLimit.Focus();
                            break;
                        case "rbtnLimit":
                            rbtnDelta.Checked = false;
                            rbtnLimit.Checked = false;
                            rbtnParting.Checked = true;
                            rbtnParting.Focus();
                            break;
                        case "rbtnParting":
                            rbtnParting.Checked = false;
                            rbtnLimit.Checked = false;
                            rbtnDelta.Checked = true;
                            rbtnDelta.Focus();
                            break;
                        default:
                            break;
                    }
                    break;
                default :
                    break;
            }
        }
        #endregion

        #region select_part
        /// <summary>
        /// Shows the whole-model count and hides the tree, and disables pickup and Back/Forward. As
        /// in the other two mode handlers, the body runs whether this radio was checked or
        /// unchecked; only resizing and saving wait for enableProcessChangeEvents.
        /// </summary>
        private void rbtnAllParts_CheckedChanged(object sender, System.EventArgs e)
        {
            assemblyTreeView.Visible    = false;
            edEntityCount.Text          = partInstCount.ToString();
            // Analyze is enabled from the displayed text, so a count of 0 disables it.
            btnAnalyze.Enabled          = (edEntityCount.Text == "0") ? false : true;
            btn3DPickup.Enabled         = false;
            ChangeUndoRedoButtonState(false);
            if (enableProcessChangeEvents == true)
            {
                ResizeControls();
                FromUIToSettings();
            }
        }

        private void rbtnSelectParts_CheckedChanged(object sender, System.EventArgs e)
        {
            assemblyTreeView.Visible    = true;
            // Counts only selected parts that have surface children.
            edEntityCount.Text          = recalculateElementCount(SF_NodeType.NODE_TYPE_PART, assemblyTreeView.SelectedNodes).ToString();
            btnAnalyze.Enabled          = (edEntityCount.Text == "0") ? false : true; 
            btn3DPickup.Enabled         = true;
            // Back/Forward follow the undo history here instead of being forced off.
            ChangeUndoRedoButtonState();
            if (enableProcessChangeEvents == true)
            {
                ResizeControls();
                FromUIToSettings();
            }
        }

        private void rbtnSelectSurfaces_CheckedChanged(object sender, System.EventArgs e)
        {
            assemblyTreeView.Visible    = true;
            // Counts selected surface nodes.
            edEntityCount.Text          = recalculateElementCount(SF_NodeType.NODE_TYPE_ELEMENT, assemblyTreeView.SelectedNodes).ToString();
            btnAnalyze.Enabled          = (edEntityCount.Text == "0") ? false : true;
            btn3DPickup.Enabled         = true;
            ChangeUndoRedoButtonState();
            if (enableProcessChangeEvents == true)
            {
                ResizeControls();
                FromUIToSettings();
            }
        }

        /// <summary>
        /// Counts selected nodes of nodeType. For example, selecting two parts (only one of which
        /// has surfaces) plus one surface gives 1 in part mode and 1 in surface mode.
        /// </summary>
        int recalculateElementCount(SF_NodeType nodeType, System.Collections.ArrayList SelectedNodes)
        {
            int retCount = 0;
            ItemInfo item;
            foreach (TreeNode node in SelectedNodes)
            {
                item = (ItemInfo)node.Tag;
                if (item.originalNode.NodeType == nodeType)
                {
                    // A part counts only if checkSurfaces finds a surface child; an element counts
                    // as it is.
                    if (item.originalNode.NodeType == SF_NodeType.NODE_TYPE_PART)
                    {
                        if (this.checkSurfaces(item.originalNode)) retCount++;
                    }
                    else retCount++;
                }
            }
            return retCount;
        }

        /// <summary>
        /// Checks the node's direct children, indexed from 1 to ChildrenCount, for an element node,
        /// and skips null children. Non-part nodes and parts with no element child give false.
        /// </summary>
        public bool checkSurfaces(ISF_Node originalNode)
        {
            if (originalNode.NodeType != SF_NodeType.NODE_TYPE_PART) return false;

            bool retIsExists = false;
            for (int i=1; i<=originalNode.ChildrenCount; i++)
            {
                ISF_Node tnode = originalNode.get_ChildItem(i) as ISF_Node;
                if (tnode == null) continue;
                if (tnode.NodeType == SF_NodeType.NODE_TYPE_ELEMENT)
                {
                    retIsExists = true;
                    break;
                }
            }
            return retIsExists;
        }

        /// <summary>
        /// Walks the subtree of parentTreeNode, or of the first root node when null is passed,
        /// expanding or collapsing each node that has a surface child. Other root nodes are not
        /// visited.
        /// </summary>
        public void CollapseExpandSurfaceNodes(ThreeStateTreeNode parentTreeNode, bool needExpand)
        {
            if (parentTreeNode == null)
            {
                // An empty tree has nothing to walk.
                if (assemblyTreeView.Nodes.Count == 0) return;
                parentTreeNode = assemblyTreeView.Nodes[0] as ThreeStateTreeNode;
            }

            foreach (ThreeStateTreeNode node in parentTreeNode.Nodes)
            {
                // Each surface child triggers the same expand or collapse of its parent, so
                // repeating it has no further effect.
                if (((ItemInfo)node.Tag).originalNode.NodeType == SF_NodeType.NODE_TYPE_ELEMENT)
                {
                    if (needExpand == true)
                        parentTreeNode.Expand();
                    else
                        parentTreeNode.Collapse();
                }
                // Recursion continues into every child, whether it is a surface or not.
                CollapseExpandSurfaceNodes(node, needExpand);
            }
        }

        private void btn3DPickup_Click(object sender, System.EventArgs e)
        {
            // Picks join the tree selection until Cancel current operation.
            BreakPickupProcessing();
            currentAction = Action.PickupFrom3D;
            xViewPickingTimer.Start();
        }

        /// <summary>
        /// currentAction is ChangeSelection while the restored selection is assigned, so
        /// assemblyTreeView_SelectChanges doesn't push it as a new history entry; the previous
        /// action is put back afterwards.
        /// </summary>
        private void btnEntityBack_Click(object sender, System.EventArgs e)
        {
            Action tmpAction = currentAction;
            currentAction = Action.ChangeSelection;

            System.Collections.ArrayList undoArrayList = selUndoRedoProcessor.Undo();
            // A null result leaves the selection as it is. The tree receives a clone, so it never
            // shares the ArrayList held in the history.
            if (undoArrayList != null) assemblyTreeView.SelectedNodes = undoArrayList.Clone() as System.Collections.ArrayList;

            currentAction = tmpAction;
        }

        /// <summary>
        /// Same steps as btnEntityBack_Click, moving forward in the history.
        /// </summary>
        private void btnEntityForward_Click(object sender, System.EventArgs e)
        {
            Action tmpAction = currentAction;
            currentAction = Action.ChangeSelection;

            System.Collections.ArrayList redoArrayList = selUndoRedoProcessor.Redo();
            if (redoArrayList != null) assemblyTreeView.SelectedNodes = redoArrayList.Clone() as System.Collections.ArrayList;

            currentAction = tmpAction;
        }
        #endregion

        #region UI_Views_Handlers
        /// <summary>
        /// The first click asks for a name and creates the view. Later clicks replace it by
        /// deleting it and recreating it under the same name, so it always holds the current scene
        /// state.
        /// </summary>
        private void btnCreateView_Click(object sender, System.EventArgs e)
        {
            string viewName;
            if (daaViewID != -1)
            {
                // Keeps the user's name for the recreated view.
                viewName = currentXView.ViewGetName(daaViewID);
                currentXView.ViewDelete(daaViewID);
                daaViewID = currentXView.NewView();
                currentXView.ViewSetName(daaViewID, viewName);
                // The state is captured from the scene's root node, so the view covers the whole
                // model as it is now.
                currentXView.ViewCaptureGeoState(daaViewID, currentXView.SceneGetRootNode());
            }
            else
            {
                InputViewNameForm ipNameForm = new InputViewNameForm();
                Point frmLocation = new Point();

                // The name dialog opens 10 pixels right of and 50 pixels below the Views box's
                // top-left corner, in screen coordinates derived from the form's location.
                frmLocation.X = this.Location.X + this.gbView.Location.X + 10;
                frmLocation.Y = this.Location.Y + this.gbView.Location.Y + 50;
                ipNameForm.Location = frmLocation;

                ipNameForm.ShowDialog(this);
                // Cancelling the dialog creates nothing and leaves daaViewID at -1.
                if (ipNameForm.UserChoice == true)
                {
                    daaViewID = currentXView.NewView();
                    currentXView.ViewSetName(daaViewID, ipNameForm.ViewName);
                    currentXView.ViewCaptureGeoState(daaViewID, currentXView.SceneGetRootNode());
                    // From here on, the button updates the existing view.
                    btnCreateView.Text = "Update View";
                }
            }
        }

        /// <summary>
        /// Applies the view captured before the first analysis. The button is enabled only once
        /// that view exists. shadingNodes is emptied, so the next analysis or reset won't reset
        /// those nodes' shading again.
        /// </summary>
        private void btnRestoreView_Click(object sender, System.EventArgs e)
        {
            currentXView.ViewApply(initialViewID, 0);
            shadingNodes.Clear();
        }
        #endregion


        #region XView_Handlers

        /// <summary>
        /// Called from the Load handler; UnadviceFromXViewEvents removes the same seven handlers on
        /// close.
        /// </summary>
        private void AdviceToXViewEvents()
        {
            currentXView.ActiveFrameChanged    += currentXView_ActiveFrameChanged;
            currentXView.FrameRemovedFromScene += currentXView_FrameRemovedFromScene;
            currentXView.ReferenceFrameChanged += currentXView_ReferenceFrameChanged;
            currentXView.UpdatePart            += currentXView_UpdatePart;
            currentXView.UpdatePartElement     += currentXView_UpdatePartElement;
            currentXView.RemovedNode           += currentXView_RemovedNode;
            currentXView.Picked                += currentXView_Picked;
        }

        private void UnadviceFromXViewEvents()
        {
            currentXView.ActiveFrameChanged    -= currentXView_ActiveFrameChanged;
            currentXView.FrameRemovedFromScene -= currentXView_FrameRemovedFromScene;
            currentXView.ReferenceFrameChanged -= currentXView_ReferenceFrameChanged;
            currentXView.UpdatePart            -= currentXView_UpdatePart;
            currentXView.UpdatePartElement     -= currentXView_UpdatePartElement;
            currentXView.RemovedNode           -= currentXView_RemovedNode;
            currentXView.Picked                -= currentXView_Picked;
        }

        /// <summary>
        /// A pick while defining the pull direction makes the new frame from the picked point and
        /// normal. While picking parts, the picked surface (Select Surfaces) or part joins the
        /// selection and picking goes on.
        /// </summary>
        void currentXView_Picked(ISF_Node part, ISF_Node element, SF_Point point, SF_Vector normal)
        {
            bool isFound = false;
            // Picks made in other actions are ignored.
            switch (currentAction)
            {
                case Action.CreatePullDirection:
                    // One pick per Define Pull Direction: picking stops right after the frame is
                    // made.
                    CreateReferenceFrame(point, normal);
                    BreakPickupProcessing();
                    break;
                case Action.PickupFrom3D:
                    // isFound starts false for each pick. A surface or a part node is looked up,
                    // depending on the selection mode.
                    SelectAccordingTreeNode((analyzeSettings.typeSelParts == SelectPartType.typeSelectSurfaces) ? element : part, null, ref isFound);
                    break;
            }
        }

        /// <summary>
        /// Keeps the combo in step with frame activations made in the viewer. Events are ignored
        /// while currentAction is ReferenceFrameActivate, which the combo's own mouse or key
        /// handlers set. Otherwise the list is rebuilt without a reset, and the frame with the new
        /// id is selected, or none if it isn't listed.
        /// </summary>
        void currentXView_ActiveFrameChanged(int frameID, int oldFrameID)
        {
            if (currentAction == Action.ReferenceFrameActivate) return;

            cbReferenceFramesReinitialize(false);

            // Items were just rebuilt, so matching is done by frame id.
            foreach (XViewReferenceFrameId rf in this.cbReferenceFrames.Items)
            {
                if (rf.Id == frameID)
                {
                    cbReferenceFrames.SelectedItem = rf;
                    break;
                }
            }
        }

        /// <summary>
        /// Rebuilds the list after a removal with currentAction set to ReferenceFrameRemove, so
        /// resetting the index to 0 also activates the first frame. The previous action is restored
        /// afterwards.
        /// </summary>
        void currentXView_FrameRemovedFromScene(int objID)
        {
            Action tmpAction = currentAction;
            
            currentAction = Action.ReferenceFrameRemove;

            cbReferenceFramesReinitialize();

            currentAction = tmpAction;
        }

        /// <summary>
        /// Rebuilds the list after any frame change and finds the first active frame. With
        /// ReferenceFrameChanged as the action, the index changes made here don't activate frames.
        /// </summary>
        void currentXView_ReferenceFrameChanged(int objID)
        {
            Action tmpAction = currentAction;

            currentAction = Action.ReferenceFrameChanged;

            // For bug17148 Added flag for checking active ref. frame
            bool haveNotActiveFrame = true;
            int  activeID           = -1;

            {
                ISF_ReferenceFrame frame;
                // Only the first active frame found is used.
                foreach (object foraFrame in currentXView.ReferenceFrames)
                {
                    frame = (ISF_ReferenceFrame)foraFrame;
                    if (frame.Active == true)
                    {
                        haveNotActiveFrame = false;
                        activeID = frame.id;
                        break;
                    }
                }
            }

            // With no active frame, the selection resets to the first frame and Positive Z.
            // Otherwise the pull-direction choice is kept and the loop below selects the active
            // frame.
            cbReferenceFramesReinitialize(haveNotActiveFrame); 

            foreach (XViewReferenceFrameId rf in this.cbReferenceFrames.Items)
                if (rf.Id == activeID)
                {
                    cbReferenceFrames.SelectedItem = rf;
                    break;
                }

            currentAction = tmpAction;
        }

        void currentXView_UpdatePartElement(string InstanceGuid, int elementId)
        {
            // Part or element changes in the viewer can change visibility, so the whole tree's
            // check states are refreshed.
            UpdateCheckStates(assemblyTreeView.Nodes);
        }

        void currentXView_UpdatePart(int objID)
        {
            UpdateCheckStates(assemblyTreeView.Nodes);
        }

        /// <summary>
        /// The check of each node shows its visibility in the viewer: visible checked, hidden
        /// unchecked, partly visible mixed.
        /// </summary>
        internal void UpdateCheckStates(TreeNodeCollection nodes)
        {
            foreach (ThreeStateTreeNode node in nodes)
            {
                switch (((ItemInfo)node.Tag).originalNode.GetVisibilityStatus())
                {
                    case SF_VisibilityStatus.VS_VISIBLE: node.CheckState = CheckState.Checked; break;
                    case SF_VisibilityStatus.VS_HIDDEN:  node.CheckState = CheckState.Unchecked; break;
                    default:                             node.CheckState = CheckState.Indeterminate; break;
                }
                // Recursion is depth-first, so every descendant is updated.
                UpdateCheckStates(node.Nodes);
            }
        }

        /// <summary>
        /// A removed node leaves the tree out of step with the viewer, so the user chooses between
        /// continuing and closing.
        /// </summary>
        void currentXView_RemovedNode(string InstanceGuid, int elementId)
        {
            string stringCaption = "Draft Angle Analysis Synchronization Issue";
            string stringMessage = "A node in SpinFire Pro Workspace has been removed.\r\nSelect Yes to continue working or No to close the plug-in";
            ReInitializingDAA(stringMessage, stringCaption);
        }

        /// <summary>
        /// Yes returns with nothing changed; No closes the form without the closing confirmation.
        /// </summary>
        private void ReInitializingDAA(string message, string caption)
        {
            DialogResult UserResponse = MessageBox.Show(message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);

            if (UserResponse == DialogResult.Yes) return;

            // close plug-in
            isNeedAskWhenClose = false;
            this.Close();
        }
        #endregion

        /// <summary>
        /// The icons are embedded resources found relative to this type's namespace; their order
        /// fixes image indices 0 to 5.
        /// </summary>
        protected System.Windows.Forms.ImageList CreateTreeViewImageList()
        {
            ImageList imageList = new ImageList();

            imageList.ColorDepth = ColorDepth.Depth32Bit;
            imageList.Images.Add(new Icon(this.GetType(), "resource.tree.assembly.ico"));
            imageList.Images.Add(new Icon(this.GetType(), "resource.tree.item.ico"));
            imageList.Images.Add(new Icon(this.GetType(), "resource.tree.surface.ico"));
            imageList.Images.Add(new Icon(this.GetType(), "resource.tree.polyline.ico"));
            imageList.Images.Add(new Icon(this.GetType(), "resource.tree.pointset.ico"));
            imageList.Images.Add(new Icon(this.GetType(), "resource.tree.fail.ico"));

            return imageList;
        }

        private void assemblyTreeView_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            // Only check changes made in code (TreeViewAction.Unknown) are allowed. User clicks
            // and key presses are cancelled, so the boxes only mirror viewer visibility.
            if (e.Action != TreeViewAction.Unknown) e.Cancel = true;
        }

        /// <summary>
        /// Runs after every tree selection change. It updates the count for the current mode and
        /// enables Analyze, then expands each selected node's ancestors so the node is on screen.
        /// Finally it records the selection in the undo history unless the change came from Back,
        /// Forward or Reset.
        /// </summary>
        private void assemblyTreeView_SelectChanges()
        {
            TreeNode node;

            switch (analyzeSettings.typeSelParts)
            {
                case SelectPartType.typeAllParts:
                    edEntityCount.Text = partInstCount.ToString();
                    break;
                case SelectPartType.typeSelectParts:
                    edEntityCount.Text = recalculateElementCount(SF_NodeType.NODE_TYPE_PART, assemblyTreeView.SelectedNodes).ToString();
                    break;
                case SelectPartType.typeSelectSurfaces:
                    edEntityCount.Text = recalculateElementCount(SF_NodeType.NODE_TYPE_ELEMENT, assemblyTreeView.SelectedNodes).ToString();
                    break;
            }

            btnAnalyze.Enabled = (edEntityCount.Text == "0") ? false : true;
            
            foreach (TreeNode selnode in assemblyTreeView.SelectedNodes)
            {
                // Climbs parent links to the root, expanding each collapsed ancestor.
                for (node = selnode.Parent; node != null; node = node.Parent)
                    if (node.IsExpanded == false) node.Expand();
            }

            // The pushed list is a copy, so later edits to the tree's selection don't alter the
            // history entry.
            if (currentAction != Action.ChangeSelection)
                selUndoRedoProcessor.Push(assemblyTreeView.SelectedNodes.Clone() as System.Collections.ArrayList);

            ChangeUndoRedoButtonState();
        }

        /// <summary>
        /// Forces both history buttons into one state; used when the tree is hidden.
        /// </summary>
        private void ChangeUndoRedoButtonState(bool isEnabled)
        {
            btnEntityBack.Enabled = isEnabled;
            btnEntityForward.Enabled = isEnabled;
        }

        /// <summary>
        /// Enables each history button only when the history can move in that direction.
        /// </summary>
        private void ChangeUndoRedoButtonState()
        {
            btnEntityBack.Enabled = selUndoRedoProcessor.canUndo();
            btnEntityForward.Enabled = selUndoRedoProcessor.canRedo();
        }

        private void toolStripMenuExpand_Click(object sender, System.EventArgs e)
        {
            // BeginUpdate and EndUpdate suspend repainting, so the tree redraws once after all
            // nodes change.
            assemblyTreeView.BeginUpdate();
            CollapseExpandSurfaceNodes(null, true);
            assemblyTreeView.EndUpdate();
        }

        private void toolStripMenuCollapse_Click(object sender, System.EventArgs e)
        {
            assemblyTreeView.BeginUpdate();
            CollapseExpandSurfaceNodes(null, false);
            assemblyTreeView.EndUpdate();
        }
                
        #region UpdateProgress

        /// <summary>
        /// Signatures for the background bodies. The ref list lets EndInvoke return the list to the
        /// completion callback.
        /// </summary>
        private delegate void AnalysisDelegate(ref System.Collections.ArrayList listAnalysisNodes);
        private delegate void ResetAnalysisDelegate();

        /// <summary>
        /// Signatures used to move the completion work onto the UI thread with Invoke.
        /// </summary>
        public delegate void EngineCallbackAnalysisProcessingHandler(System.Collections.ArrayList listAnalysisNodes);
        public delegate void EngineCallbackResetAnalysisProcessingHandler();

        /// <summary>
        /// May be called off the UI thread. Invoke runs UpdateProgressProcessing on the UI thread
        /// and waits for it to finish. Any exception, such as Invoke on a closed form, is
        /// swallowed.
        /// </summary>
        public void UpdateProgress(int minPos, int maxPos, int currPos, String labelText)
        {
            try
            {
                EngineUpdateProgressEventHandler handler = new EngineUpdateProgressEventHandler(UpdateProgressProcessing);
                object[] arr = { minPos, maxPos, currPos, labelText };
                // The arguments are passed as an object array in the handler's parameter order.
                this.Invoke(handler, arr);
            }
            catch (System.Exception) { }// don't need to do anything when plug-in form have closed.
        }

        /// <summary>
        /// The range is set before the value, because ProgressBar throws when Value falls outside
        /// Minimum to Maximum, and that exception would come back through Invoke. For example,
        /// "Analyzing 3 of 10" arrives as 0, 10, 3.
        /// </summary>
        private void UpdateProgressProcessing(int minPos, int maxPos, int currPos, string labelText)
        {
            computeProgress.Minimum = minPos;
            computeProgress.Maximum = maxPos;
            computeProgress.Value   = currPos;
            stAnalysisProgress.Text = labelText;
        }
        #endregion

        #region analysis_process

        void analysisProcessing()
        {
            // if analysis process is started during the pickup node for direction and skip the problem of botton state
            if (currentAction == Action.PickupFrom3D || currentAction == Action.CreatePullDirection)
                BreakPickupProcessing();
            
            // Set here so Cancel treats the run as an analysis; the completion handler puts it
            // back to None.
            currentAction = Action.AnayzeProcess;
            System.Collections.ArrayList listAnalysisNodes;
            System.Collections.ArrayList hiddenAnalysisList;
            System.Collections.ArrayList errorAnalysisList;
            
            listAnalysisNodes = new System.Collections.ArrayList();
            hiddenAnalysisList = new System.Collections.ArrayList();
            errorAnalysisList = new System.Collections.ArrayList();

            // All Parts walks the whole tree. The selection modes also collect hidden and
            // unknown-type nodes.
            switch (analyzeSettings.typeSelParts)
            {
                case SelectPartType.typeAllParts:
                    ReqursiveParseAllTree_PrepareList((ThreeStateTreeNode)assemblyTreeView.Nodes[0], ref listAnalysisNodes);
                    break;
                case SelectPartType.typeSelectParts:
                case SelectPartType.typeSelectSurfaces:
                    ParseSelectedNodes_PrepareList(ref listAnalysisNodes, ref hiddenAnalysisList, ref errorAnalysisList);
                    break;
            }

            // Any hidden or unknown node stops the whole run and is reported instead; nothing is
            // analysed.
            if (hiddenAnalysisList.Count == 0 && errorAnalysisList.Count == 0)
                MakeAnalysis(listAnalysisNodes);
            else
                ShowErrorMessageBox(hiddenAnalysisList, errorAnalysisList);
        }

        /// <summary>
        /// Builds one message listing hidden nodes, then unknown-type nodes. It is sent only when
        /// LogEvents has subscribers; this form, an ILogsEvents, advised itself in the constructor.
        /// </summary>
        void ShowErrorMessageBox(System.Collections.ArrayList hiddenAnalysisList, System.Collections.ArrayList errorAnalysisList)
        {
            // Show an error messagebox
            String messageBoxCaption = "Draft Angle Analysis Error";
            String messageBoxText = null;

            if (hiddenAnalysisList.Count > 0)
            {
                messageBoxText = "One or more hidden nodes was selected. To make hidden node analysis, it must be visible. The hidden nodes are the following:\r\n";

                foreach (AnalysisSetting item in hiddenAnalysisList)
                    messageBoxText += "\r\n\t" + item.originalNode.Name;
            }

            if (errorAnalysisList.Count > 0)
            {
                // A blank line separates the two sections when both are present.
                if (messageBoxText != null) messageBoxText += "\r\n\r\n";
                messageBoxText += "One or more node type could not be detected\r\n";

                foreach (AnalysisSetting node in errorAnalysisList)
                    messageBoxText += "\r\n\t" + node.originalNode.Name;
            }

            if (LogEvents.haveSigners() == true)
                LogEvents.GenerateEvent(pluginEventType.error, messageBoxText, messageBoxCaption);
        }

        // parse selected assembly's selectedNodes
        private void ReqursiveParseAllTree_PrepareList(ThreeStateTreeNode parentNode, ref System.Collections.ArrayList analysisList)
        {
            ItemInfo itemInfo;

            // Visits siblings through FirstNode and NextNode and recurses into every child, so
            // parts at any depth are found.
            for (ThreeStateTreeNode child = parentNode.FirstNode as ThreeStateTreeNode; child != null; child = child.NextNode as ThreeStateTreeNode)
            {
                itemInfo = (ItemInfo)child.Tag;

                if (analyzeSettings.typeSelParts == SelectPartType.typeAllParts && itemInfo.originalNode.NodeType == SF_NodeType.NODE_TYPE_PART)
                {   
                    AnalysisSetting analysisNode = GetAnalysisSetting(itemInfo.originalNode);
                    
                    //check if the node is hidden or not
                    SF_VisibilityStatus vStatus = itemInfo.originalNode.GetVisibilityStatus();
                    // Only visible parts with at least one surface child are added. Hidden parts
                    // are skipped without a report, unlike in the selection modes.
                    if (vStatus == SF_VisibilityStatus.VS_VISIBLE && checkSurfaces(itemInfo.originalNode))
                        analysisList.Add(analysisNode);
                }
                this.ReqursiveParseAllTree_PrepareList(child, ref analysisList);
            }
        }

        // parse xview assembly's selectedNodes
        private void ParseSelectedNodes_PrepareList(ref System.Collections.ArrayList analysisList, ref System.Collections.ArrayList hiddenAnalysisList
                                                                                                , ref System.Collections.ArrayList errorAnalysisList)
        {
            // Sorts each selected node. In Select Parts mode, a part with surfaces goes to
            // analysisList when visible and to hiddenAnalysisList otherwise; in Select Surfaces
            // mode, an element goes the same way. An unknown-type node goes to errorAnalysisList.
            // Anything else, such as a part without surfaces, is ignored.
            ItemInfo itemInfo;
            AnalysisSetting analysisNode;
            SF_VisibilityStatus vStatus;
            foreach (TreeNode nChild in assemblyTreeView.SelectedNodes)
            {
                itemInfo = (ItemInfo)nChild.Tag;
                // Nodes without item data fall through to the log message below.
                if ((itemInfo != null) && (itemInfo.originalNode != null))
                {
                    analysisNode = GetAnalysisSetting(itemInfo.originalNode);

                    if ((analyzeSettings.typeSelParts == SelectPartType.typeSelectParts && (itemInfo.originalNode.NodeType == SF_NodeType.NODE_TYPE_PART) && checkSurfaces(itemInfo.originalNode))
                                              || (analyzeSettings.typeSelParts == SelectPartType.typeSelectSurfaces && itemInfo.originalNode.NodeType == SF_NodeType.NODE_TYPE_ELEMENT))
                    {
                        vStatus = itemInfo.originalNode.GetVisibilityStatus();
                        if (vStatus == SF_VisibilityStatus.VS_VISIBLE)
                            analysisList.Add(analysisNode);
                        else hiddenAnalysisList.Add(analysisNode);
                    }
                    else if (itemInfo.originalNode.NodeType == SF_NodeType.NODE_TYPE_UNKNOWN)
                        errorAnalysisList.Add(analysisNode);
                    // Nodes with item data end here; only a node without item data reaches the log
                    // message.
                    continue;
                }

                String msgText = nChild.Text + "\r\n" + "Node type could not be detected";
                String msgCaption = "Analysis can not be provided";
                if (LogEvents.haveSigners() == true)
                    LogEvents.GenerateEvent(pluginEventType.error, msgText, msgCaption);
            }
        }

        // make analysis while it was nothing with errors
        void MakeAnalysis(System.Collections.ArrayList listAnalysisNodes)
        {
            // With nothing to analyse, the method returns before any view is captured or control
            // disabled.
            if (listAnalysisNodes == null || (listAnalysisNodes != null && listAnalysisNodes.Count == 0))
                return;
            
            // The first analysis captures the untouched scene in a hidden view, which Restore View
            // applies later. Later runs keep that first capture.
            if (initialViewID == -1)
            {
                initialViewID = currentXView.NewView();
                currentXView.ViewSetName(initialViewID, "Draft Angle Analysis Start View");
                currentXView.ViewSetHidden(initialViewID, true);
				currentXView.ViewCaptureGeoState(initialViewID, currentXView.SceneGetRootNode());
                btnRestoreView.Enabled = true;
            }

            // disable form controls
            this.gbPullDirection.Enabled = false;
            this.gbDraftAngle.Enabled    = false;
            this.gbSelectPart.Enabled    = false;
            this.gbView.Enabled          = false;
            this.btnAnalyze.Enabled      = false;
            this.btnReset.Enabled        = false;
            // Close is disabled as well; any other close attempt is held back by FormClosing while
            // analysisInvoke is set.
            this.btnClose.Enabled        = false;

            // invoke the delegate  
            analysisInvoke = new AnalysisDelegate(ProvideAnalysisBody);
            // BeginInvoke runs ProvideAnalysisBody on a thread-pool thread and calls
            // ProvideAnalysisCallback on that thread when it ends. analysisInvoke stays set until
            // the UI-thread completion handler clears it.
            analysisInvoke.BeginInvoke(ref listAnalysisNodes, new AsyncCallback(ProvideAnalysisCallback), null);
        }

        // thread body
        [STAThread]
        private void ProvideAnalysisBody(ref System.Collections.ArrayList listAnalysisNodes)
        {
            // Runs off the UI thread in three phases: clearing earlier shading, computing vertex
            // colours, then switching shading on. Each phase checks the break flag before every
            // node and reports progress.
            int iterator = 0;

            // clear analysis results from entities
            if (shadingNodes.Count > 0)
            {
                // The count is fixed at the start, so progress keeps one scale while the list
                // shrinks.
                int shadingCount = shadingNodes.Count;

                // when UpdateProgresssEvents is issue progress is refreshed on throboard
                UpdateProgresssEvents.GenerateUpdateEvent(0, shadingCount, iterator, String.Format("Clearing Analysis Result {0} of {1}", iterator, shadingCount));
                // Takes nodes from the front until the list is empty, so a break leaves the rest
                // in shadingNodes for the next run. For example, four shaded nodes report 0 of 4
                // up to 4 of 4.
                while (shadingNodes.Count > 0)
                {
                    if (isNeedBreakCreateProcess == true)
                        break;

                    ISF_Node entity = shadingNodes[0] as ISF_Node;
                    if (entity != null)
                        entity.SetShadingMode((short)SF_ShadingMode.SF_SHADING_DEFAULT);
                    // Removed even when the entry isn't an ISF_Node, so the loop always reaches an
                    // empty list.
                    shadingNodes.RemoveAt(0);
                    System.Threading.Thread.Sleep(100);
                    UpdateProgresssEvents.GenerateUpdateEvent(0, shadingCount, ++iterator, String.Format("Clearing Analysis Result {0} of {1}", iterator, shadingCount));
                }

                // A break during clearing ends the run before any colours are computed.
                if (isNeedBreakCreateProcess == false)
                {
                    System.Threading.Thread.Sleep(1000);
                    UpdateProgresssEvents.GenerateUpdateEvent(0, 1, 0, "Analyzing");
                }
                else
                {
                    UpdateProgresssEvents.GenerateUpdateEvent(0, 1, 1, "Analysis Break");
                    System.Threading.Thread.Sleep(1000);
                    return;
                }
            }

            // compute the draft angle colours of every node
            iterator = 0;
            // Progress starts at 0 of the node count and rises by one per node, failed ones
            // included.
            UpdateProgresssEvents.GenerateUpdateEvent(0, listAnalysisNodes.Count, iterator, String.Format("Analyzing {0} of {1}", iterator, listAnalysisNodes.Count));
            // A node whose colouring throws keeps isProcessing false and is skipped in the next
            // phase. Unless the run was broken, the completion handler then shows the results
            // dialog.
            for (int i = 0; i < listAnalysisNodes.Count; i++)
            {
                if (isNeedBreakCreateProcess == true)
                    break;

                try
                {
                    AnalysisSetting analysisNode = (AnalysisSetting)listAnalysisNodes[i];
                    ComputeNodeDraftAngle(analysisNode);
                    // Set only after ComputeNodeDraftAngle returns without throwing.
                    analysisNode.isProcessing = true;
                    listAnalysisNodes[i] = analysisNode;
                }
                catch (System.Exception) { }
                UpdateProgresssEvents.GenerateUpdateEvent(0, listAnalysisNodes.Count, ++iterator, String.Format("Analyzing {0} of {1}", iterator, listAnalysisNodes.Count));
            }

            if (isNeedBreakCreateProcess == false)
            {
                System.Threading.Thread.Sleep(1000);
                UpdateProgresssEvents.GenerateUpdateEvent(0, 1, 0, "Applying Analysis Result");
            }
            else
            {
                UpdateProgresssEvents.GenerateUpdateEvent(0, 1, 1, "Analysis Break");
                System.Threading.Thread.Sleep(1000);
                return;
            }

            // make analysis results visible
            iterator = 0;
            UpdateProgresssEvents.GenerateUpdateEvent(0, listAnalysisNodes.Count, iterator, String.Format("Applying Analysis Result {0} of {1}", iterator, listAnalysisNodes.Count));
            for (int i = 0; i < listAnalysisNodes.Count; i++)
            {
                if (isNeedBreakCreateProcess == true)
                    break;

                AnalysisSetting analysisNode = (AnalysisSetting)listAnalysisNodes[i];
                // Only nodes coloured in the previous phase get vertex-colour shading. Each is
                // added to shadingNodes once, so the next run or reset can restore it.
                if (analysisNode.isProcessing == true)
                {
                    analysisNode.originalNode.SetShadingMode((short)(SF_ShadingMode.SF_SHADING_PRIMARY_IS_ELEMENT | SF_ShadingMode.SF_SHADING_VERTEX_COLOR));
                    if (shadingNodes.Contains(analysisNode.originalNode) == false) shadingNodes.Add(analysisNode.originalNode);
                    System.Threading.Thread.Sleep(100);
                    analysisNode.isShading = true;
                    listAnalysisNodes[i] = analysisNode;
                }
                UpdateProgresssEvents.GenerateUpdateEvent(0, listAnalysisNodes.Count, ++iterator, String.Format("Applying Analysis Result {0} of {1}", iterator, listAnalysisNodes.Count));
            }

            if (isNeedBreakCreateProcess == false)
            {
                UpdateProgresssEvents.GenerateUpdateEvent(0, 1, 1, "Analysis Complete");
                System.Threading.Thread.Sleep(1000);
                return;
            }
            else
            {
                UpdateProgresssEvents.GenerateUpdateEvent(0, 1, 1, "Analysis Break");
                System.Threading.Thread.Sleep(1000);
            }
        }

        // thread finish
        [STAThread]
        private void ProvideAnalysisCallback(IAsyncResult ar)
        {
            // Runs on the thread-pool thread. EndInvoke collects the body's end, and Invoke moves
            // the completion work to the UI thread, which owns the controls.
            System.Collections.ArrayList listAnalysisNodes = null;
            analysisInvoke.EndInvoke(ref listAnalysisNodes, ar);
            EngineCallbackAnalysisProcessingHandler myHandler = new EngineCallbackAnalysisProcessingHandler(EngineCallbackAnalysisProcessing);
            object[] arr = { listAnalysisNodes };
            // Invoke blocks this pool thread until the UI work, including any results dialog,
            // finishes.
            this.Invoke(myHandler, arr);
        }

        public void EngineCallbackAnalysisProcessing(System.Collections.ArrayList listAnalysisNodes)
        {
            try
            {
                // The results dialog appears only for an unbroken run in which some node failed to
                // compute or to shade. For example, five nodes with one throwing during colouring
                // show the dialog; five successes show nothing.
                bool isNeedShowAnalysisResult = false;
                if (this.isNeedBreakCreateProcess == false)
                {
                    foreach (AnalysisSetting analysisNode in listAnalysisNodes)
                        if (analysisNode.isProcessing == false || analysisNode.isShading == false)
                        {
                            isNeedShowAnalysisResult = true;
                            break;
                        }
                }

                if (isNeedShowAnalysisResult == true)
                {
                    AnalysisResult analysisResult = new AnalysisResult();
                    analysisResult.Initialize(listAnalysisNodes);
                    analysisResult.ShowDialog();
                    analysisResult.Dispose();
                }

                // Resets the run state and re-enables the controls. Analyze depends on the current
                // count.
                isNeedBreakCreateProcess = false;
                // Cleared before the close below, because FormClosing cancels any close while
                // analysisInvoke is set.
                analysisInvoke = null;
                this.gbPullDirection.Enabled = true;
                this.gbDraftAngle.Enabled    = true;
                this.gbSelectPart.Enabled    = true;
                this.gbView.Enabled          = true;
                this.btnAnalyze.Enabled      = (edEntityCount.Text == "0") ? false : true;
                this.btnReset.Enabled        = true;
                this.btnClose.Enabled        = true;
                stAnalysisProgress.Text = "Analysis Progress";
                computeProgress.Value        = 0;
                currentAction = Action.None;

                // A close confirmed during the run is completed now through the cancel button.
                if (this.isNeedAskWhenClose == false)
                    this.CancelButton.PerformClick();
            }
            catch (System.Exception) { }// don't need to do anything when plug-in form have closed.
        }

        /// <summary>
        /// Wraps a node for the worker with both flags false and the pull direction read now, so
        /// every node in one run uses the direction chosen when Analyze was clicked. With no active
        /// frame, the direction is null and ComputePartElementDraftAngle leaves the node
        /// uncoloured.
        /// </summary>
        private AnalysisSetting GetAnalysisSetting(ISF_Node originalNode)
        {
            AnalysisSetting analysisNode = new AnalysisSetting();
            analysisNode.originalNode = originalNode;
            analysisNode.isProcessing = false;
            analysisNode.isShading = false;
            analysisNode.pullDirectionVector = GetPullDirectionVector();

            return analysisNode;            
        }
        #endregion

        #region reset_process
        private void MakeResetAnalysis()
        {
            // Clears the undo history and the selection with ChangeSelection set, so the cleared
            // selection isn't recorded.
            currentAction = Action.ChangeSelection;
            selUndoRedoProcessor.Flush();
            assemblyTreeView.ClearSelection();
            currentAction = Action.None;

            // With nothing shaded, the reset ends after clearing the selection.
            if (shadingNodes == null || (shadingNodes != null && shadingNodes.Count == 0))
                return;

            // disable form controls
            this.gbPullDirection.Enabled = false;
            this.gbDraftAngle.Enabled    = false;
            this.gbSelectPart.Enabled    = false;
            this.gbView.Enabled          = false;
            this.btnAnalyze.Enabled      = false;
            this.btnReset.Enabled        = false;
            this.btnClose.Enabled        = false;

            // Marked as a running process, so Cancel sets the break flag.
            currentAction = Action.AnayzeProcess;

            // invoke the delegate  
            resetAnalysisInvoke = new ResetAnalysisDelegate(ProvideResetAnalysisBody);
            // Same background pattern as MakeAnalysis, with resetAnalysisInvoke marking the run.
            resetAnalysisInvoke.BeginInvoke(new AsyncCallback(ProvideResetAnalysisCallback), null);
        }

        [STAThread]
        private void ProvideResetAnalysisBody()
        {
            // Same clearing loop as the first phase of ProvideAnalysisBody; a break leaves the
            // remaining nodes in shadingNodes.
            int iterator = 0;

            // clear analysis results from entities
            if (shadingNodes.Count > 0)
            {
                int shadingCount = shadingNodes.Count;

                // when UpdateProgresssEvents is issue progress is refreshed on throboard
                UpdateProgresssEvents.GenerateUpdateEvent(0, shadingCount, iterator, String.Format("Clearing Analysis Result {0} of {1}", iterator, shadingCount));
                while (shadingNodes.Count > 0)
                {
                    if (isNeedBreakCreateProcess == true)
                        break;

                    ISF_Node entity = shadingNodes[0] as ISF_Node;
                    if (entity != null)
                        entity.SetShadingMode((short)SF_ShadingMode.SF_SHADING_DEFAULT);
                    shadingNodes.RemoveAt(0);
                    System.Threading.Thread.Sleep(100);
                    UpdateProgresssEvents.GenerateUpdateEvent(0, shadingCount, ++iterator, String.Format("Clearing Analysis Result {0} of {1}", iterator, shadingCount));
                }

                if (isNeedBreakCreateProcess == false)
                {
                    UpdateProgresssEvents.GenerateUpdateEvent(0, 1, 1, "Clearing Analysis Result Complete");
                    System.Threading.Thread.Sleep(1000);
                }
                else
                {
                    UpdateProgresssEvents.GenerateUpdateEvent(0, 1, 1, "Clearing Analysis Result Break");
                    System.Threading.Thread.Sleep(1000);
                }
            }
        }

        // thread finish
        [STAThread]
        private void ProvideResetAnalysisCallback(IAsyncResult ar)
        {
            // Ends the background call, then hands the completion work to the UI thread.
            resetAnalysisInvoke.EndInvoke(ar);
            this.Invoke(new EngineCallbackResetAnalysisProcessingHandler(EngineCallbackResetAnalysisProcessing));
        }

        public void EngineCallbackResetAnalysisProcessing()
        {
            try
            {
                // Clears the run state and re-enables the controls, then finishes a close
                // confirmed during the reset.
                isNeedBreakCreateProcess = false;
                resetAnalysisInvoke = null;
                this.gbPullDirection.Enabled = true;
                this.gbDraftAngle.Enabled    = true;
                this.gbSelectPart.Enabled    = true;
                this.gbView.Enabled          = true;
                this.btnAnalyze.Enabled      = (edEntityCount.Text == "0") ? false : true;
                this.btnReset.Enabled        = true;
                this.btnClose.Enabled        = true;
                stAnalysisProgress.Text = "Analysis Progress";
                computeProgress.Value        = 0;
                currentAction = Action.None;

                if (this.isNeedAskWhenClose == false)
                    this.CancelButton.PerformClick();
            }
            catch (System.Exception) { }// don't need to do anything when plug-in form have closed.
        }
        #endregion

        #region log_events
        /// <summary>
        /// May be raised from any thread. Invoke shows the message on the UI thread and waits, and
        /// failures such as a closed form are swallowed.
        /// </summary>
        public void NextEventLog(pluginEventType eventType, String eventBody, string extInfo)
        {
            try
            {
                EngineLogEventHandler handler = new EngineLogEventHandler(NextEventLogProcessing);
                object[] arr = { eventType, eventBody, extInfo };
                this.Invoke(handler, arr);
            }
            catch (System.Exception) { }// don't need to do anything when plug-in form have closed.
        }

        private void NextEventLogProcessing(pluginEventType eventType, String eventBody, string extInfo)
        {
            // The box is owned by the form. Errors get the error icon; any other type gets the
            // information icon.
            MessageBox.Show(this, eventBody, extInfo, MessageBoxButtons.OK, eventType == pluginEventType.error ? MessageBoxIcon.Error : MessageBoxIcon.Information);
        }
        #endregion

        #region load_windows
        /// <summary>
        /// Runs before the form is first shown. It fills the entity count for the saved mode. If a
        /// viewer is present, it then subscribes to the viewer's events, makes sure a start view
        /// exists, wires the colour-bar paint and double-click handlers, and activates frame 0.
        /// </summary>
        private void FormDraftAngleAnalysis_Load(object sender, System.EventArgs e)
        {
            // show the entity count of the current selection type
            switch (analyzeSettings.typeSelParts)
            {
                case SelectPartType.typeAllParts:
                    edEntityCount.Text          = partInstCount.ToString();
                    break;
                case SelectPartType.typeSelectParts:
                    edEntityCount.Text          = recalculateElementCount(SF_NodeType.NODE_TYPE_PART, assemblyTreeView.SelectedNodes).ToString();
                    break;
                case SelectPartType.typeSelectSurfaces:
                    edEntityCount.Text          = recalculateElementCount(SF_NodeType.NODE_TYPE_ELEMENT, assemblyTreeView.SelectedNodes).ToString();
                    break;
            }
            
            btnAnalyze.Enabled = (edEntityCount.Text == "0") ? false : true;

            // Xview connection
            if (currentXView != null)
            {
                // Viewer handlers are attached only when a viewer exists.
                AdviceToXViewEvents();
                CreateStartView();
                gbDraftAngle.Paint             += new System.Windows.Forms.PaintEventHandler(gbSelectDraftAngle_Paint);
                gbDraftAngle.MouseDoubleClick  += new MouseEventHandler(gbSelectDraftAngle_MouseDoubleClick);
                // Frame 0 is made visible and active as the initial pull-direction frame.
                SF_ReferenceFrame activeFrame = currentXView.ReferenceFrames.GetFromID(0) as SF_ReferenceFrame;
                activeFrame.Visible = true;
                activeFrame.Active = true;
            }
            else
            {
                // Without a viewer, the form stays open with none of the viewer wiring.
                System.Windows.Forms.MessageBox.Show("Unable to connect XView", "Critical Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        private void FormDraftAngleAnalysis_Shown(object sender, EventArgs e)
        {
            // The tree is shown only for the two selection modes; ResizeControls then picks the
            // narrow or the full width.
            assemblyTreeView.Visible = (analyzeSettings.typeSelParts == SelectPartType.typeAllParts) ? false : true;

            ResizeControls();
        }

        /// <summary>
        /// While an analysis or reset runs, the close is cancelled; if the user agrees, the run is
        /// stopped and its completion callback closes the form.
        /// </summary>
        private void FormDraftAngleAnalysis_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Either delegate being set means a background run hasn't completed yet.
            if (analysisInvoke != null || resetAnalysisInvoke != null)
            {
                // A second close while the run is stopping doesn't ask again, but it is still
                // cancelled until the completion handler closes the form.
                if (isNeedAskWhenClose == true
                    && MessageBox.Show(this, "The analysis is still running.\r\nStop it and close the plug-in?", "Draft Angle Analysis",
                                       MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    isNeedAskWhenClose = false;
                    isNeedBreakCreateProcess = true;
                }
                // The close is always cancelled while a run exists; the user's Yes only schedules
                // it.
                e.Cancel = true;
                return;
            }

            // On a normal close, picking and the tooltip timer stop, the window bounds are saved,
            // and the form unsubscribes from viewer, log and progress events.
            BreakPickupProcessing();
            tooltipTimer.Stop();
            // Bounds are saved so LoadProfile can restore the position at the next opening.
            SettingsProfileProcessor.StoreProfile(Bounds);
            UnadviceFromXViewEvents();
            LogEvents.Unadvise(this);
            UpdateProgresssEvents.Unadvise(this);
        }

        private void FormDraftAngleAnalysis_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Raises CloseFormEvent after the window has closed.
            CloseFormEvent.GenerateEvent();
        }

        private void btnAnalyze_Click(object sender, EventArgs e)
        {
            this.analysisProcessing();
        }

        private void btnReset_Click(object sender, EventArgs e)
        {
            this.MakeResetAnalysis();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Depth-first search from the first root for the tree node matching the picked node. On a
        /// match, the node is added to a copy of the selection, which is then assigned back.
        /// isFound, passed by ref, makes later recursive calls return at once.
        /// </summary>
        private void SelectAccordingTreeNode(ISF_Node pickedPart, ThreeStateTreeNode parentTreeNode, ref bool isFound)
        {
            if (isFound) return;

            if (parentTreeNode == null)
            {
                if (assemblyTreeView.Nodes.Count == 0) return;
                parentTreeNode = assemblyTreeView.Nodes[0] as ThreeStateTreeNode;
            }

            ItemInfo curInfo;
            ArrayList selNodes;
            foreach (ThreeStateTreeNode node in parentTreeNode.Nodes)
            {
                curInfo = node.Tag as ItemInfo;
                // Id, node type and name must all match.
                if (curInfo.originalNode.id == pickedPart.id
                    && curInfo.originalNode.NodeType == pickedPart.NodeType
                    && curInfo.originalNode.Name == pickedPart.Name)
                {
                    isFound = true;
                    // If the node is already selected, the search stops and the selection is left
                    // as it is.
                    if (assemblyTreeView.SelectedNodes.Contains(node)) break;
                    // The tree's list is copied and reassigned rather than changed in place.
                    selNodes = assemblyTreeView.SelectedNodes.Clone() as ArrayList;
                    selNodes.Add(node);
                    assemblyTreeView.SelectedNodes = selNodes;
                    break;
                }
                if (node.Nodes.Count > 0)
                    SelectAccordingTreeNode(pickedPart, node, ref isFound);
            }
        }

        private void CreateReferenceFrame(SF_Point origin, SF_Vector zDirection)
        {
            // The new frame's origin and Z axis are given relative to frame 0. Frame 0's Visible
            // value is saved here and restored after the new frame is added.
            SF_ReferenceFrame baseFrame = currentXView.ReferenceFrames.GetFromID(0);
            bool refStat = baseFrame.Visible;

            SF_ReferenceFrame newFrame = currentXView.CreateReferenceFrame();
            XViewReferenceFrameId frameId = cbReferenceFrames.SelectedItem as XViewReferenceFrameId;
            // Without a selected combo entry, there is no frame to deactivate, and the method
            // stops here.
            if (frameId == null) return;
            
            SF_ReferenceFrame oldFrame = currentXView.ReferenceFrames.GetFromID(frameId.Id);

            numberOfCreatedRefFrame++;

            newFrame.SetOrigin(origin, baseFrame);
            newFrame.SetZAxis(zDirection, baseFrame);
            newFrame.SetChangerName("Draft Angle Analysis");
            newFrame.SetCreatorName("Draft Angle Analysis");
            // Names continue from the count set by the last list refresh; for example, "Pull
            // Direction 3" with three listed frames.
            newFrame.UserID = "Pull Direction " + numberOfCreatedRefFrame.ToString();
            currentXView.ReferenceFrames.Add(newFrame);

            // to restore the main frame properties
            baseFrame.Visible = refStat;

            // the new frame to the active frame
            newFrame.Active = true;
            // The new frame becomes the active pull-direction frame, and the frame selected in the
            // combo is switched off.
            newFrame.Visible = true;

            // disable the old arrow
            oldFrame.Active = false;
        }

        /// <summary>
        /// When ViewGetStart gives -1, the current scene is captured as "Start View" and set as the
        /// start view; otherwise the existing start view is unhidden.
        /// </summary>
        private void CreateStartView()
        {
            startViewID = currentXView.ViewGetStart();
            if (startViewID == -1)
            {
                startViewID = currentXView.NewView();
                currentXView.ViewSetName(startViewID, "Start View");
                currentXView.ViewCaptureGeoState(startViewID, currentXView.SceneGetRootNode());
                currentXView.ViewSetAsStart(startViewID);
            }
            else
                currentXView.ViewSetHidden(startViewID, false);
        }

        /// <summary>
        /// Assemblies are handled by recursion; any other node type is coloured directly.
        /// </summary>
        private void ComputeNodeDraftAngle(AnalysisSetting analysisNode)
        {
            if (analysisNode.originalNode.NodeType == Actify.XView3D.SF_NodeType.NODE_TYPE_ASSEMBLY)
                this.ComputeAssemblyDraftAngle(analysisNode.originalNode, analysisNode.pullDirectionVector);
            else
                this.ComputePartElementDraftAngle(analysisNode.originalNode, analysisNode.pullDirectionVector);
        }

        private void ComputeAssemblyDraftAngle(ISF_Node originalNode, SF_Vector pullDirectionVector)
        {
            ISF_Node childNode;
            // Children are 1-based, hence i + 1; nested assemblies recurse.
            for (int i = 0; i < originalNode.ChildrenCount; i++)
            {
                childNode = originalNode.get_ChildItem(i + 1) as ISF_Node;
                if (childNode.NodeType == Actify.XView3D.SF_NodeType.NODE_TYPE_ASSEMBLY)
                    this.ComputeAssemblyDraftAngle(childNode, pullDirectionVector);
                else
                    this.ComputePartElementDraftAngle(childNode, pullDirectionVector);
            }
        }

        private void ComputePartElementDraftAngle(ISF_Node originalNode, SF_Vector pullDirectionVector)
        {
            // No active frame gives a null direction, and the node is left uncoloured.
            if (pullDirectionVector == null) return;

            // Copied into the plug-in's own vector type for angleWith.
            daaVector pullDir = new daaVector(pullDirectionVector.x, pullDirectionVector.y, pullDirectionVector.z);

            // get vertices data (only faces vertices, with line entities causes the arrayout of range errors)
            double[] veticesPoints;
            uint[] veticesPByIndex;
            double[] verticesObjectNormals;
            uint[] verticesNByIndex;
            uint[] trianglesComponents;
            uint trianglesCount = 0;

            // Returns flat arrays: normals as x, y, z triples and, for each triangle corner, an
            // index into them. A mesh with no triangles is left unchanged.
            originalNode.GetTriangles(out veticesPoints, out veticesPByIndex, out verticesObjectNormals, out verticesNByIndex, out trianglesComponents, out trianglesCount);
            if (trianglesCount == 0) return;
            
            // calc angles for vertices
            int[] colorIndices = new int[trianglesCount * 3 * 3];
            daaVector[] normals = new daaVector[trianglesCount * 3];
            double angle;
            for (int j = 0; j < trianglesCount; j++)
                for (int m = 0; m < 3; m++)
                {
                    // The corner's normal index n selects components n × 3 to n × 3 + 2; for
                    // example, triangle 2, corner 1 reads index entry 7.
                    normals[(j * 3) + m] = new daaVector(verticesObjectNormals[(verticesNByIndex[(j * 3) + m] * 3) + 0],
                                                         verticesObjectNormals[(verticesNByIndex[(j * 3) + m] * 3) + 1],
                                                         verticesObjectNormals[(verticesNByIndex[(j * 3) + m] * 3) + 2]);

                    // The angle is treated as radians and turned into a draft angle in degrees,
                    // rounded to two places. For example, π/3 (60°) gives 90 − 60 = 30.00; a
                    // normal along the pull gives 90, and one across it gives 0.
                    angle = normals[(j * 3) + m].angleWith(pullDir);
                    angle = (Math.PI / 2) - angle;
                    angle = (180 * angle / Math.PI);
                    angle = System.Math.Round(angle, 2);
                    // The colour comes from gradientBar using the current settings.
                    System.Drawing.Color resultColor = gradientBar.getAngleColor(angle, analyzeSettings);
                    colorIndices[(j * 3 * 3) + (m * 3) + 0] = resultColor.R;
                    colorIndices[(j * 3 * 3) + (m * 3) + 1] = resultColor.G;
                    colorIndices[(j * 3 * 3) + (m * 3) + 2] = resultColor.B;
                }
            // Colours are sent once per node, after all corners are done.
            originalNode.SetVerticesColor(colorIndices);
        } 
        
        private SF_Vector GetPullDirectionVector()
        {
            // The active frame's axes are read relative to frame 0; with no active frame, the
            // result is null.
            SF_ReferenceFrame pullDirFrame = currentXView.ReferenceFrames.GetActive();
            if (pullDirFrame == null) return null;
            SF_Vector pullDirection = new SF_VectorClass();

            // Index order matches the designer items: 0 and 1 are ±Z, 2 and 3 are ±Y, 4 and 5 are
            // ±X. Odd indices negate the axis in place.
            switch (cbPullDirection.SelectedIndex)
            {
                case 0:
                    pullDirection = pullDirFrame.GetZAxis(currentXView.ReferenceFrames.GetFromID(0));
                    break;
                case 1:
                    pullDirection = pullDirFrame.GetZAxis(currentXView.ReferenceFrames.GetFromID(0));
                    pullDirection.x = -pullDirection.x;
                    pullDirection.y = -pullDirection.y;
                    pullDirection.z = -pullDirection.z;
                    break;
                case 2 :
                    pullDirection = pullDirFrame.GetYAxis(currentXView.ReferenceFrames.GetFromID(0));
                    break;
                case 3:
                    pullDirection = pullDirFrame.GetYAxis(currentXView.ReferenceFrames.GetFromID(0));
                    pullDirection.x = -pullDirection.x;
                    pullDirection.y = -pullDirection.y;
                    pullDirection.z = -pullDirection.z;
                    break;
                case 4:
                    pullDirection = pullDirFrame.GetXAxis(currentXView.ReferenceFrames.GetFromID(0));
                    break;
                case 5:
                    pullDirection = pullDirFrame.GetXAxis(currentXView.ReferenceFrames.GetFromID(0));
                    pullDirection.x = -pullDirection.x;
                    pullDirection.y = -pullDirection.y;
                    pullDirection.z = -pullDirection.z;
                    break;
            }
            return pullDirection;
        }
    }
}
