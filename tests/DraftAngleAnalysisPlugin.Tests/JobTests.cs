/*
 * Each fact drives the draft angle plug-in through its window. Session.Run supplies a session s,
 * and s.Open shows the form. The test then works the form's controls by name, or raises their
 * protected On... handlers, and acts on the viewer s.View (frames, picks, visibility, removed
 * nodes, views) to check that the window follows. Results are read back from the scene nodes'
 * shading mode and corner colours, the tree's check states and selection, and the settings object.
 * Dialogs are answered by a handler given to Session.OnModal before the step that shows them. The
 * help and uninstall facts point the registered CodeBase at a temporary folder and set it back to
 * Session.Folder in finally, so later facts see the folder they started with.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Actify.SpinFirePro.Interop;
using Actify.XView3D;
using Microsoft.Win32;
using Xunit;

namespace DraftAngleAnalysisPlugin.Tests
{
    /// <summary>
    /// One test for each job of the plug-in, run from the host's command and driven in the window
    /// and the viewer.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Compares by ToArgb rather than Color equality, because Color.Equals also compares how
        /// the colour was made. Color.Red and Color.FromArgb(255, 0, 0) share the ARGB value but
        /// are not Equal, so a corner colour built from numbers would fail against a named colour.
        /// </summary>
        internal static void AssertColour(Color expected, Color actual)
        {
            Assert.Equal(expected.ToArgb(), actual.ToArgb());
        }

        internal static void Register(string folder)
        {
            using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(@"CLSID\" + PlugInLoader.PlugInGuid + @"\InprocServer32"))
            {
                key.SetValue("CodeBase", "file:///" + Path.Combine(folder, PlugInLoader.PlugInFileName));
                key.Flush();
            }
        }

        /// <summary>
        /// Sets the tolerance through the two NumericUpDown controls rather than the settings
        /// object, so the form's value-changed handling runs as it would for a user. The analysis
        /// facts use -1 and 1 before checking colours.
        /// </summary>
        internal static void SetTolerance(Session s, decimal lower, decimal upper)
        {
            s.Get<NumericUpDown>("numDeltaLower").Value = lower;
            s.Get<NumericUpDown>("numDeltaUpper").Value = upper;
        }

        /// <summary>
        /// Keeps only the last label passed to UpdateProgress. A fact advises it on
        /// UpdateProgresssEvents around one step and then checks that the final label is the
        /// completion text.
        /// </summary>
        internal class Progress : IUpdateEvents
        {
            public string lastLabel;
            public void UpdateProgress(int minPos, int maxPos, int currPos, string labelText) { lastLabel = labelText; }
        }

        [Fact]
        public void OpenShowsTheModelFramesAndCountAndASecondCommandKeepsOneWindow()
        {
            // The second argument to Session.Run sets Bare invisible in the scene. The asserts
            // expect this to show in the tree as Bare Unchecked and the model root Indeterminate.
            Session.Run(s =>
            {
                FormDraftAngleAnalysis form = s.Open();
                TreeNode root = form.AssemblyTreeView.Nodes.Cast<TreeNode>().Single();
                Assert.Equal("model", root.Text);
                Assert.Equal(new[] { "Block", "Drafted", "Bare" }, root.Nodes.Cast<TreeNode>().Select(n => n.Text));
                // The model root, the Block part and Block's first surface are expected to use
                // image indices 0, 1 and 2.
                Assert.Equal(new[] { 0, 1, 2 }, new[] { root.ImageIndex, root.Nodes[0].ImageIndex, root.Nodes[0].Nodes[0].ImageIndex });
                Assert.Equal(CheckState.Indeterminate, ((ThreeStateTreeNode)root).CheckState);
                Assert.Equal(CheckState.Unchecked, ((ThreeStateTreeNode)s.TreeNode("Bare")).CheckState);
                Assert.Equal(1, s.TreeNode("Block").StateImageIndex);
                Assert.Equal("Base Frame", s.Get<ComboBox>("cbReferenceFrames").Text);
                Assert.Equal("Positive Z", s.Get<ComboBox>("cbPullDirection").Text);
                // The count "3" matches the three parts under the model, hidden Bare included.
                Assert.Equal("3", s.Get<TextBox>("edEntityCount").Text);

                // Running the command again while the window is open must reuse it: exactly one
                // FormDraftAngleAnalysis stays in Application.OpenForms, and it is the same
                // instance.
                s.PlugIn.Run(s.View);
                Assert.Same(form, Application.OpenForms.OfType<FormDraftAngleAnalysis>().Single());
            }, root => root.Children.First(c => c.Name == "Bare").Visible = false);
        }

        [Fact]
        public void ChoosingAFrameAndADirectionSetsThePull()
        {
            Session.Run(s =>
            {
                s.Open();
                // The new frame's Z axis is set to world X, given in the base frame (id 0), before
                // the frame is added to the viewer's list.
                SF_ReferenceFrame frame = s.View.CreateReferenceFrame();
                SF_Vector x = new SF_VectorClass();
                x.x = 1;
                frame.SetZAxis(x, s.View.ReferenceFrames.GetFromID(0));
                s.View.ReferenceFrames.Add(frame);
                ComboBox frames = s.Get<ComboBox>("cbReferenceFrames");
                // The mouse-down is raised before the index change, in the order a user's click
                // would produce. The assert then expects choosing the second entry to make the new
                // frame the viewer's active one.
                Session.Raise(frames, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                frames.SelectedIndex = 1;
                Assert.Same(frame, s.View.ReferenceFrames.GetActive());

                // With the pull taken from the new frame and the second direction chosen, the
                // colours differ from the base-frame analysis in
                // AnalyzeColoursEveryCornerByItsDraftAngle: Wall turns red instead of lime, and
                // Top turns lime instead of blue.
                s.Get<ComboBox>("cbPullDirection").SelectedIndex = 1;
                SetTolerance(s, -1, 1);
                s.Analyze();
                AssertColour(Color.Red, s.ColourOf("Block/Wall"));
                AssertColour(Color.Lime, s.ColourOf("Block/Top"));
            });
        }

        [Fact]
        public void DefinePullDirectionMakesAFrameFromThePickedSurface()
        {
            Session.Run(s =>
            {
                s.Open();
                s.Click("btnDefinePullDirection");
                // Picking only reaches the form once the button has set the picking type to PARTS.
                // The viewer's Pick returns without raising Picked while the type is NONE, so the
                // test waits for PARTS before picking.
                Session.PumpUntil(() => s.View.PickingTypeName == "PARTS");
                // Pick raises Picked with the centroid and unit normal of Wall's first triangle.
                // The new frame's Z is expected to follow that normal, which the assert below
                // gives as world +X.
                s.View.Pick(s.Node("Block/Wall"));
                Session.Pump();

                SF_ReferenceFrame active = s.View.ReferenceFrames.GetActive();
                Assert.Equal("Pull Direction 1", active.UserID);
                SF_Vector z = active.GetZAxis(s.View.ReferenceFrames.GetFromID(0));
                // Rounding to six places absorbs the floating-point error left by the cross
                // product and normalisation.
                Assert.Equal(new[] { 1.0, 0, 0 }, new[] { Math.Round(z.x, 6), Math.Round(z.y, 6), Math.Round(z.z, 6) });
                Assert.Equal("Pull Direction 1", s.Get<ComboBox>("cbReferenceFrames").Text);
                // Once the frame is made, picking is expected to be switched back off.
                Assert.Equal("NONE", s.View.PickingTypeName);
            });
        }

        [Fact]
        public void CriteriaFollowTheModesFieldsAndKeys()
        {
            Session.Run(s =>
            {
                s.Open();
                AnalyzeSettings settings = s.Form.analyzeSettings;
                RadioButton limit = s.Get<RadioButton>("rbtnLimit"), parting = s.Get<RadioButton>("rbtnParting");
                CheckBox gradient = s.Get<CheckBox>("chkGradient");
                // bar() reads the private barBitmap field afresh at every call, so each assert
                // samples the bitmap as it is at that point rather than one captured earlier.
                Bitmap bar() => (Bitmap)typeof(GradientBar).GetField("barBitmap", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(s.Get<GradientBar>("gradientBar"));

                limit.PerformClick();
                Assert.Equal(DraftAngleType.typeLimit, settings.typeDraftAngle);
                gradient.Checked = true;
                Assert.True(settings.isGradient);
                // With Limit and gradient on, a pixel a quarter of the way along row 2 must be
                // mostly green (G above 128).
                Assert.True(bar().GetPixel(bar().Width / 4, 2).G > 128);

                // The Down key on Limit moves the check to Parting. That mode turns the gradient
                // option off, and the bar's right end, sampled at Width - 2, shows colour 4.
                Session.Raise(limit, "OnKeyUp", new KeyEventArgs(Keys.Down));
                Assert.True(parting.Checked);
                Assert.False(gradient.Enabled);
                Assert.Equal(DraftAngleType.typeParting, settings.typeDraftAngle);
                AssertColour(settings.colors.color[4], bar().GetPixel(bar().Width - 2, 2));
                // A second Down moves on from Parting to the delta mode, which enables the
                // gradient option again.
                Session.Raise(parting, "OnKeyUp", new KeyEventArgs(Keys.Down));
                Assert.Equal(DraftAngleType.typeDelta, settings.typeDraftAngle);
                Assert.True(gradient.Enabled);

                NumericUpDown angle = s.Get<NumericUpDown>("numDeltaDraftAngle");
                // Focus arrives first, while the value is still 0. After the change to 5, Escape
                // is expected to bring deltaDraftAngle back to 0, the value held when focus came.
                Session.Raise(angle, "OnGotFocus", EventArgs.Empty);
                angle.Value = 5;
                Assert.Equal(5, settings.deltaDraftAngle);
                Session.Raise(angle, "OnKeyUp", new KeyEventArgs(Keys.Escape));
                Assert.Equal(0, settings.deltaDraftAngle);
                // Tab released on the angle field is expected to move focus to the lower tolerance
                // field once Session.Pump has run.
                Session.Raise(angle, "OnKeyUp", new KeyEventArgs(Keys.Tab));
                Session.Pump();
                Assert.Same(s.Get<NumericUpDown>("numDeltaLower"), s.Form.ActiveControl);
            });
        }

        [Fact]
        public void DoubleClickOnTheBarChangesAColourOnOkOnly()
        {
            Session.Run(s =>
            {
                s.Open();
                GroupBox box = s.Get<GroupBox>("gbDraftAngle");
                Point barPos = s.Get<Point>("gradientBarPos");
                // The double-click events below carry coordinates 0,0, so the bar is hit through
                // Cursor.Position instead. gradientBarPos is relative to the group box, so it is
                // converted to screen coordinates and moved 3 pixels inside the bar's corner.
                Cursor.Position = box.PointToScreen(new Point(barPos.X + 3, barPos.Y + 3));
                Session.Pump();
                // colours keeps the settings' array reference. The asserts below expect colour 0
                // to change inside this same array.
                Color[] colours = s.Form.analyzeSettings.colors.color;

                // Cancel must leave colour 0 at its initial Red.
                Session.OnModal(f => Session.ClickButton(f, "Cancel"));
                Session.Raise(box, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0));
                AssertColour(Color.Red, colours[0]);

                Session.OnModal(f =>
                {
                    // The modal form is CommonDialog's private nested DialogForm. Its private
                    // owner field leads back to the ColorDialog, whose Color is set to Orange
                    // before OK is clicked.
                    FieldInfo owner = typeof(CommonDialog).GetNestedType("DialogForm", BindingFlags.NonPublic).GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance);
                    ((ColorDialog)owner.GetValue(f)).Color = Color.Orange;
                    Session.ClickButton(f, "OK");
                });
                Session.Raise(box, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0));
                AssertColour(Color.Orange, colours[0]);
                // Under comes out red in the default analysis. After the change it must come out
                // Orange, so colour 0 is the one used for Under.
                s.Analyze();
                AssertColour(Color.Orange, s.ColourOf("Block/Under"));
            });
        }

        [Fact]
        public void ClickCtrlShiftAndArrowsSelectInTheTree()
        {
            Session.Run(s =>
            {
                s.Open();
                s.Get<RadioButton>("rbtnSelectParts").PerformClick();
                Assert.True(s.Form.AssemblyTreeView.Visible);
                TextBox count = s.Get<TextBox>("edEntityCount");
                MultiSelectTreeView tree = (MultiSelectTreeView)s.Form.AssemblyTreeView;
                void ShiftKey(Keys key) => Session.Hold(Keys.Shift, () => Session.Raise(tree, "OnKeyDown", new KeyEventArgs(key)));
                // Session.Hold keeps a modifier key down around the raised event. The y value 500
                // lies below every tree node, so those clicks hit nothing.
                void ClickAt(Keys modifier, MouseButtons button, int y) => Session.Hold(modifier, () => Session.Raise(tree, "OnMouseClick", new MouseEventArgs(button, 1, 5, y, 0)));
                int clicks = 0;
                // Counts the MouseClick events the tree passes on. Of the clicks up to 621 only
                // one is passed on, and the plain click on Block at 624 adds one more.
                tree.MouseClick += (o, e) => clicks++;

                // A first Ctrl-click is the anchor of a Shift range; clicks on no node select nothing.
                s.ClickNode("Block", Keys.Control);
                ShiftKey(Keys.Down);
                // The expected lists are in alphabetical order. Selecting a part here also lists
                // its surfaces: Block brings Top, Under and Wall.
                Assert.Equal(new[] { "Block", "Drafted", "Top", "Under", "Wall" }, s.Selected());
                ClickAt(Keys.Shift, MouseButtons.Left, 500);
                ClickAt(Keys.None, MouseButtons.Left, 500);
                // After the clicks on empty space, Shift+Up shrinks the range back to the Ctrl
                // anchor Block alone, with its surfaces.
                ShiftKey(Keys.Up);
                Assert.Equal(new[] { "Block", "Top", "Under", "Wall" }, s.Selected());
                ClickAt(Keys.None, MouseButtons.Right, 500);
                Assert.Equal(1, clicks);

                s.ClickNode("Block");
                Assert.Equal(2, clicks);
                s.ClickNode("Drafted", Keys.Control);
                Assert.Equal(new[] { "Block", "Drafted" }, s.Selected());
                // The entity count counts only parts in parts mode: two for Block and Drafted.
                Assert.Equal("2", count.Text);
                s.ClickNode("Bare", Keys.Shift);
                // Shift-click from the last Ctrl-clicked Drafted extends to Bare, taking in all
                // three parts and every surface. The count stays at the three parts.
                Assert.Equal(new[] { "Bare", "Block", "Drafted", "Side", "Top", "Under", "Wall" }, s.Selected());
                Assert.Equal("3", count.Text);

                // A plain Down replaces the selection with the single node Top. As a surface, it
                // gives a parts count of 0 and disables Analyze. Switching to surfaces mode counts
                // it as 1 and enables Analyze.
                Session.Raise(s.Form.AssemblyTreeView, "OnKeyDown", new KeyEventArgs(Keys.Down));
                Assert.Equal(new[] { "Top" }, s.Selected());
                Assert.Equal("0", count.Text);
                Assert.False(s.Get<Button>("btnAnalyze").Enabled);
                s.Get<RadioButton>("rbtnSelectSurfaces").PerformClick();
                Assert.Equal("1", count.Text);
                Assert.True(s.Get<Button>("btnAnalyze").Enabled);
            });
        }

        [Fact]
        public void BackAndForwardStepThroughEarlierSelections()
        {
            Session.Run(s =>
            {
                s.Open();
                s.Get<RadioButton>("rbtnSelectParts").PerformClick();
                s.ClickNode("Block");
                s.ClickNode("Drafted");
                // Back returns to the selection before the last one. With only one earlier
                // selection, Back is then disabled, and Forward goes again to Drafted.
                s.Click("btnEntityBack");
                Assert.Equal(new[] { "Block" }, s.Selected());
                Assert.False(s.Get<Button>("btnEntityBack").Enabled);
                s.Click("btnEntityForward");
                Assert.Equal(new[] { "Drafted" }, s.Selected());
            });
        }

        [Fact]
        public void ContextMenuExpandsAndCollapsesSurfaces()
        {
            Session.Run(s =>
            {
                s.Open();
                s.Get<RadioButton>("rbtnSelectParts").PerformClick();
                ToolStripItemCollection items = s.Form.AssemblyTreeView.ContextMenuStrip.Items;
                items.Cast<ToolStripItem>().First(i => i.Text == "Expand Surfaces").PerformClick();
                Assert.True(s.TreeNode("Block").IsExpanded && s.TreeNode("Drafted").IsExpanded);
                items.Cast<ToolStripItem>().First(i => i.Text == "Collapse Surfaces").PerformClick();
                Assert.False(s.TreeNode("Block").IsExpanded || s.TreeNode("Drafted").IsExpanded);
            });
        }

        [Fact]
        public void PicksInTheViewerJoinTheSelectionUntilCancel()
        {
            Session.Run(s =>
            {
                s.Open();
                s.Get<RadioButton>("rbtnSelectParts").PerformClick();
                s.Click("btn3DPickup");
                Session.PumpUntil(() => s.View.PickingTypeName == "PARTS");
                // In parts mode a pick on a surface selects its part (Wall gives Block, Side gives
                // Drafted), and each pick adds to the selection.
                s.View.Pick(s.Node("Block/Wall"));
                s.View.Pick(s.Node("Drafted/Side"));
                Assert.Equal(new[] { "Block", "Drafted" }, s.Selected());

                s.Get<RadioButton>("rbtnSelectSurfaces").PerformClick();
                // In surfaces mode the picked surface itself joins, and the parts chosen before
                // are kept.
                s.View.Pick(s.Node("Block/Top"));
                Assert.Equal(new[] { "Block", "Drafted", "Top" }, s.Selected());

                // Cancel is expected to turn picking off; Session.Pump(500) gives the form time to
                // do so before the check.
                s.ClickTool("toolStrip_btnCancel");
                Session.Pump(500);
                Assert.Equal("NONE", s.View.PickingTypeName);
            });
        }

        [Fact]
        public void AnalyzeColoursEveryCornerByItsDraftAngle()
        {
            Session.Run(s =>
            {
                s.Open();
                SetTolerance(s, -1, 1);
                Progress progress = new Progress();
                UpdateProgresssEvents.Advise(progress);
                string result = s.Analyze();
                UpdateProgresssEvents.Unadvise(progress);

                Assert.Equal("Analysis Complete", progress.lastLabel);
                // With tolerance -1 to 1 the result text reports one failed analysis, and the four
                // checked surfaces split into blue, lime and red.
                Assert.Contains("Failed analysis: 1", result);
                AssertColour(Color.Blue, s.ColourOf("Block/Top"));
                AssertColour(Color.Lime, s.ColourOf("Block/Wall"));
                AssertColour(Color.Red, s.ColourOf("Block/Under"));
                AssertColour(Color.Blue, s.ColourOf("Drafted/Side"));
                // An analysed part gets shading mode PRIMARY_IS_ELEMENT | VERTEX_COLOR, that is 1
                // | 2 = 3. Hidden Bare is left at 0.
                Assert.Equal((short)(SF_ShadingMode.SF_SHADING_PRIMARY_IS_ELEMENT | SF_ShadingMode.SF_SHADING_VERTEX_COLOR), s.Node("Block").ShadingMode);
                Assert.Equal(0, s.Node("Bare").ShadingMode);
            });
        }

        [Fact]
        public void ResetClearsTheColoursTheSelectionAndItsHistory()
        {
            Session.Run(s =>
            {
                s.Open();
                s.Analyze();
                s.Get<RadioButton>("rbtnSelectParts").PerformClick();
                s.ClickNode("Block");
                s.ClickNode("Drafted");
                Progress progress = new Progress();
                UpdateProgresssEvents.Advise(progress);
                s.Click("btnReset");
                // Reset finishes asynchronously, so the test waits until the form's
                // resetAnalysisInvoke field goes back to null before reading the progress label.
                Session.PumpUntil(() => s.Get<object>("resetAnalysisInvoke") == null);
                UpdateProgresssEvents.Unadvise(progress);

                Assert.Equal("Clearing Analysis Result Complete", progress.lastLabel);
                Assert.Equal(0, s.Node("Block").ShadingMode);
                Assert.Equal(0, s.Node("Drafted").ShadingMode);
                Assert.Empty(s.Selected());
                // Reset also empties the undo history of earlier selections, so Back has nothing
                // to return to.
                Assert.False(s.Form.selUndoRedoProcessor.canUndo());
            });
        }

        [Fact]
        public void CreateUpdateAndRestoreViews()
        {
            Session.Run(s =>
            {
                s.Open();
                // Opening the window is expected to leave a start view named "Start View".
                Assert.Equal("Start View", s.View.ViewGetName(s.View.ViewGetStart()));
                Session.OnModal(f =>
                {
                    f.Controls.OfType<TextBox>().Single().Text = "Mine";
                    Session.ClickButton(f, "OK");
                });
                // The dialog's single text box names the view "Mine". After the view is created,
                // the button turns into Update View.
                s.Click("btnCreateView");
                Assert.Equal("Update View", s.Get<Button>("btnCreateView").Text);
                int first = s.View.Views.Single(v => v.Name == "Mine").Id;

                SetTolerance(s, -1, 1);
                s.Analyze();
                s.Click("btnCreateView");
                // Updating after an analysis replaces the view with one that has a new id but the
                // same name.
                int updated = s.View.Views.Single(v => v.Name == "Mine").Id;
                Assert.NotEqual(first, updated);

                // Restore is expected to bring back the pre-analysis state: no corner colour and
                // shading mode 0. Applying the updated view, captured after the analysis, brings
                // Top's blue back.
                s.Click("btnRestoreView");
                // Compared with Assert.Equal rather than by ARGB, because Color.Empty and a colour
                // built from ARGB 0 both give ToArgb 0 and only direct equality tells them apart.
                Assert.Equal(Color.Empty, s.ColourOf("Block/Top"));
                Assert.Equal(0, s.Node("Block").ShadingMode);
                s.View.ViewApply(updated, 0);
                AssertColour(Color.Blue, s.ColourOf("Block/Top"));
            });
        }

        [Fact]
        public void HelpOpensTheChmOrNamesTheMissingPath()
        {
            Session.Run(s =>
            {
                s.Open();
                string temp = Path.Combine(Path.GetTempPath(), "daa-help");
                Directory.CreateDirectory(temp);
                string viewer = Path.Combine(temp, "viewer.sh"), opened = Path.Combine(temp, "opened.txt");
                // The old output file is deleted first, so a file from an earlier run cannot
                // satisfy the wait below.
                File.Delete(opened);
                File.WriteAllText(viewer, "#!/bin/sh\necho \"$@\" > " + opened + "\n");
                Process.Start("chmod", "+x " + viewer).WaitForExit();
                // The shell script writes its arguments to opened.txt. The test expects opening
                // help to run the program named in MONO_HELP_VIEWER with the path of the chm file
                // in Session.Folder.
                Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", viewer);

                s.ClickTool("toolStrip_HelpMenuItem");
                Session.PumpUntil(() => File.Exists(opened) && File.ReadAllText(opened).Length > 0);
                Assert.Contains(Path.Combine(Session.Folder, "Draft Angle Analysis.chm"), File.ReadAllText(opened));

                string text = null;
                // The temporary folder holds no chm, so with CodeBase pointing there, help is
                // expected to show a modal message naming the missing file in that folder. The
                // handler copies its text and closes it.
                Register(temp);
                try
                {
                    Session.OnModal(f => { text = Session.TextOf(f); f.Close(); });
                    s.ClickTool("toolStrip_HelpMenuItem");
                }
                finally { Register(Session.Folder); }
                Assert.Contains(Path.Combine(temp, "Draft Angle Analysis.chm"), text);
            });
        }

        [Fact]
        public void AboutShowsTheAboutBox()
        {
            Session.Run(s =>
            {
                s.Open();
                string text = null;
                Session.OnModal(f => { text = Session.TextOf(f); Session.ClickButton(f, "OK"); });
                s.ClickTool("toolStrip_AboutMenuItem");
                Assert.Contains("About Draft Angle Analysis", text);
                Assert.Contains("Version 1.0.0.0", text);
            });
        }

        [Fact]
        public void CancelClosesSavesThePositionAndTheCommandOpensANewWindow()
        {
            Session.Run(s =>
            {
                FormDraftAngleAnalysis form = s.Open();
                // The moved location must survive closing; the next window opened by the command
                // is a new form placed at the saved point.
                form.Location = new Point(120, 80);
                Session.Pump();
                s.Click("btnClose");
                Assert.True(form.IsDisposed);

                FormDraftAngleAnalysis next = s.Open();
                Assert.NotSame(form, next);
                Assert.Equal(new Point(120, 80), next.Location);
            });
        }

        [Fact]
        public void ViewerFramesVisibilityAndRemovedNodesShowInTheWindow()
        {
            Session.Run(s =>
            {
                FormDraftAngleAnalysis form = s.Open();
                ComboBox frames = s.Get<ComboBox>("cbReferenceFrames");
                SF_ReferenceFrame frame = s.View.CreateReferenceFrame();
                frame.UserID = "Side Frame";
                s.View.ReferenceFrames.Add(frame);
                // Adding a frame, activating it, renaming it and removing it in the viewer must
                // each show up in the combo box without any action in the window.
                Assert.Equal(new[] { "Base Frame", "Side Frame" }, frames.Items.Cast<object>().Select(i => i.ToString()));
                frame.Active = true;
                Assert.Equal("Side Frame", frames.Text);
                frame.UserID = "Renamed";
                Assert.Equal("Renamed", frames.Text);
                s.View.ReferenceFrames.Remove(frame.id);
                Assert.Equal(new[] { "Base Frame" }, frames.Items.Cast<object>().Select(i => i.ToString()));

                s.View.SetNodeVisible(s.Node("Block/Top"), false);
                // Hiding one of Block's surfaces unchecks it and turns Block Indeterminate, since
                // Block's other surfaces stay visible.
                Assert.Equal(CheckState.Unchecked, ((ThreeStateTreeNode)s.TreeNode("Top")).CheckState);
                Assert.Equal(CheckState.Indeterminate, ((ThreeStateTreeNode)s.TreeNode("Block")).CheckState);

                // Removing a node makes the window ask a question. Yes keeps the window open, and
                // No closes it.
                Session.OnModal(f => Session.ClickButton(f, "Yes"));
                s.View.RemoveNode(s.Node("Bare"));
                Session.Pump();
                Assert.False(form.IsDisposed);
                Session.OnModal(f => Session.ClickButton(f, "No"));
                s.View.RemoveNode(s.Node("Drafted"));
                Session.Pump();
                Assert.True(form.IsDisposed);
            });
        }

        [Fact]
        public void UninstallDeletesTheInstalledFiles()
        {
            string folder = Path.Combine(Path.GetTempPath(), "daa-install");
            Directory.CreateDirectory(folder);
            // The folder is filled as an installation would be: the plug-in, the host, the help
            // file, a profile file and a model file that belongs to no installation.
            foreach (string file in new[] { "DraftAngleAnalysisPlugin.dll", "HostViewer.exe", "Draft Angle Analysis.chm" })
                File.Copy(Path.Combine(Session.Folder, file), Path.Combine(folder, file), true);
            File.WriteAllText(Path.Combine(folder, "SFP_DraftAngleAnalysis_Profile.xml"), "<x/>");
            File.WriteAllText(Path.Combine(folder, "Model.obj"), "");
            Register(folder);
            try
            {
                // Runs Mono's installutil with /u on the copied plug-in, while CodeBase points at
                // the same folder.
                Process installUtil = Process.Start(new ProcessStartInfo("mono", "/usr/lib/mono/4.5/installutil.exe /u " + Path.Combine(folder, "DraftAngleAnalysisPlugin.dll")) { UseShellExecute = false });
                installUtil.WaitForExit();
            }
            finally { Register(Session.Folder); }

            // Only the host and the model file may remain, so the uninstall must delete the
            // plug-in, the chm and the profile. The .log files installutil writes are left out of
            // the comparison.
            Assert.Equal(new[] { "HostViewer.exe", "Model.obj" }, Directory.GetFiles(folder).Select(Path.GetFileName).Where(f => !f.EndsWith(".log")).OrderBy(f => f));
        }
    }
}
