/*
 * Tests for the plug-in's rules: how GradientBar turns angles and bar points into colours, vector
 * angles, per-corner draft colouring, pull-direction vectors, which nodes an analysis lists or
 * skips, the limit fields, the undo/redo history, the window-position profile, the result dialog,
 * and stopping a run. Pure-logic tests build their objects directly. UI tests go through
 * Session.Run, which puts each body on the shared UI thread with a fresh model. Private form
 * methods and fields are reached by reflection through Call and Session.Get.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Actify.XView3D;
using Actify.XView3D.Interop;
using Xunit;

namespace DraftAngleAnalysisPlugin.Tests
{
    /// <summary>
    /// The rules the jobs rest on: colours, angles, counts, lists, history, profile, results and
    /// the ends of a run.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Builds a 200 by 10 bar and updates it with the given settings, so the tests call it
        /// again after changing settings whenever colours must follow the new values.
        /// </summary>
        private static GradientBar Bar(AnalyzeSettings settings)
        {
            GradientBar bar = new GradientBar(new Size(200, 10));
            bar.gradientBar_Update(new Size(200, 10), settings);
            return bar;
        }

        private static object Call(Session s, string method, params object[] args)
        {
            // Invokes a private instance method of the session's form by name; GetMethod returns
            // null for an unknown name, so a misspelt method fails here with a
            // NullReferenceException.
            return typeof(FormDraftAngleAnalysis).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(s.Form, args);
        }

        [Fact]
        public void AngleColourTakesTheBoundsTheMiddleAndTheBarBetween()
        {
            // Draft 2 with tolerance -1 to +1 gives a range of 1 to 3. Without a gradient the
            // colours fall into bands, so 1.5 still reads red, 2.1 reads lime and 2.9 and 2.996
            // read blue.
            AnalyzeSettings settings = new AnalyzeSettings();
            settings.deltaDraftAngle = 2;
            settings.deltaLower = -1;
            settings.deltaUpper = 1;
            GradientBar bar = Bar(settings);
            JobTests.AssertColour(Color.Red, bar.getAngleColor(1, settings));
            JobTests.AssertColour(Color.Lime, bar.getAngleColor(2, settings));
            JobTests.AssertColour(Color.Blue, bar.getAngleColor(3, settings));
            JobTests.AssertColour(Color.Red, bar.getAngleColor(1.5, settings));
            JobTests.AssertColour(Color.Lime, bar.getAngleColor(2.1, settings));
            JobTests.AssertColour(Color.Blue, bar.getAngleColor(2.9, settings));
            JobTests.AssertColour(Color.Blue, bar.getAngleColor(2.996, settings));

            // In gradient mode, 1.5 is a quarter of the way from 1 to 3, so red blends toward lime
            // into a yellowish colour with high R and G and low B; 2.99 is almost pure blue.
            settings.isGradient = true;
            Color quarter = Bar(settings).getAngleColor(1.5, settings);
            Assert.True(quarter.R > 200 && quarter.G > 200 && quarter.B < 60, quarter.ToString());
            Assert.True(Bar(settings).getAngleColor(2.99, settings).B > 200);

            // Limit mode with 0 to 8, gradient still on: -5 is below the minimum and reads red, 4
            // is the midpoint and reads lime, and 8 reads blue. At 6, three quarters of the way,
            // lime blends toward blue, giving high G and B and low R.
            settings.typeDraftAngle = DraftAngleType.typeLimit;
            settings.limitMin = 0;
            settings.limitMax = 8;
            bar = Bar(settings);
            JobTests.AssertColour(Color.Red, bar.getAngleColor(-5, settings));
            JobTests.AssertColour(Color.Lime, bar.getAngleColor(4, settings));
            JobTests.AssertColour(Color.Blue, bar.getAngleColor(8, settings));
            Color upper = bar.getAngleColor(6, settings);
            Assert.True(upper.G > 200 && upper.B > 200 && upper.R < 60, upper.ToString());
        }

        [Fact]
        public void PartingSplitsAtZero()
        {
            // Parting mode splits only at zero: any negative angle is red, and zero itself already
            // counts as blue.
            AnalyzeSettings settings = new AnalyzeSettings();
            settings.typeDraftAngle = DraftAngleType.typeParting;
            GradientBar bar = Bar(settings);
            JobTests.AssertColour(Color.Red, bar.getAngleColor(-0.01, settings));
            JobTests.AssertColour(Color.Blue, bar.getAngleColor(0, settings));
        }

        [Fact]
        public void PointOnTheBarGivesItsColourSlot()
        {
            AnalyzeSettings settings = new AnalyzeSettings();
            GradientBar bar = Bar(settings);
            // On the 200-pixel bar, x = 10, 100 and 190 fall in slots 0, 2 and 4. Gradient mode
            // splits it into five slots, 0 to 4. Parting mode has only a left slot 0 and a right
            // slot 4. getColorID takes the settings, so the bar is not rebuilt here.
            Assert.Equal(new[] { 0, 2, 4 }, new[] { 10, 100, 190 }.Select(x => bar.getColorID(new Point(x, 5), settings)));
            settings.isGradient = true;
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, new[] { 10, 60, 100, 140, 190 }.Select(x => bar.getColorID(new Point(x, 5), settings)));
            settings.typeDraftAngle = DraftAngleType.typeParting;
            Assert.Equal(new[] { 0, 4 }, new[] { 50, 150 }.Select(x => bar.getColorID(new Point(x, 5), settings)));
        }

        [Fact]
        public void ParallelVectorsGiveZeroOrPi()
        {
            // The angle does not depend on vector length: same direction gives 0, nearly opposite
            // gives pi to 6 digits, and perpendicular gives pi/2.
            daaVector up = new daaVector(0, 0, 1);
            Assert.Equal(0, new daaVector(0, 0, 3).angleWith(up));
            Assert.Equal(Math.PI, new daaVector(1e-9, 0, -2).angleWith(up), 6);
            Assert.Equal(Math.PI / 2, new daaVector(0.1, 0.2, 0).angleWith(up), 12);
        }

        [Fact]
        public void CornerAngleIsRoundedToTheFieldsStep()
        {
            Session.Run(s =>
            {
                s.Open();
                // The side's normal is 88 degrees off the +Z pull, so its draft is 2 degrees only
                // up to floating-point error. Rounding to the field's step lands it on the middle
                // colour, lime. One triangle with three RGB corners gives 9 colour values.
                s.Get<NumericUpDown>("numDeltaDraftAngle").Value = 2;
                JobTests.SetTolerance(s, -1, 1);
                SF_Vector pull = new SF_VectorClass();
                pull.z = 1;
                Call(s, "ComputePartElementDraftAngle", s.Node("Drafted/Side"), pull);
                JobTests.AssertColour(Color.Lime, s.ColourOf("Drafted/Side"));
                Assert.Equal(9, s.Node("Drafted/Side").VertexColors.Length);
            });
        }

        [Fact]
        public void DirectionPicksEachAxisOfTheActiveFrame()
        {
            Session.Run(s =>
            {
                s.Open();
                // A new frame whose Z axis points along -Y of base frame 0 is added and made
                // active, so the expected vectors come from this frame rather than from the world
                // axes.
                SF_ReferenceFrame baseFrame = s.View.ReferenceFrames.GetFromID(0);
                SF_ReferenceFrame frame = s.View.CreateReferenceFrame();
                SF_Vector z = new SF_VectorClass();
                z.y = -1;
                frame.SetZAxis(z, baseFrame);
                s.View.ReferenceFrames.Add(frame);
                frame.Active = true;

                // Axes are listed Z, Y, X, and each combo index pairs an axis with + then -. i / 2
                // picks the axis and odd i flips the sign, so index 3 means -Y of the frame.
                SF_Vector[] axes = { frame.GetZAxis(baseFrame), frame.GetYAxis(baseFrame), frame.GetXAxis(baseFrame) };
                for (int i = 0; i < 6; i++)
                {
                    s.Get<ComboBox>("cbPullDirection").SelectedIndex = i;
                    SF_Vector v = (SF_Vector)Call(s, "GetPullDirectionVector");
                    int sign = i % 2 == 0 ? 1 : -1;
                    Assert.Equal(new[] { sign * axes[i / 2].x, sign * axes[i / 2].y, sign * axes[i / 2].z }, new[] { v.x, v.y, v.z });
                }
                // With no active frame the pull direction is null.
                frame.Active = false;
                Assert.Null(Call(s, "GetPullDirectionVector"));
            });
        }

        [Fact]
        public void HiddenAndUntypedNodesAreListedAndHiddenPartsSkippedInAllParts()
        {
            Session.Run(s =>
            {
                s.Open();
                // The first run skips the hidden Drafted part, so its side gets no colours, while
                // the visible Block is coloured.
                s.Analyze();
                Assert.Equal(Color.Empty, s.ColourOf("Drafted/Side"));
                Assert.NotEqual(Color.Empty, s.ColourOf("Block/Top"));

                // In part-selection mode the unknown-type node shows image 5. Of the four clicked
                // nodes, only two are counted as entities.
                s.Get<RadioButton>("rbtnSelectParts").PerformClick();
                Assert.Equal(5, s.TreeNode("Mystery").ImageIndex);
                s.ClickNode("Block");
                foreach (string name in new[] { "Drafted", "Mystery", "Empty" })
                    s.ClickNode(name, Keys.Control);
                Assert.Equal("2", s.Get<TextBox>("edEntityCount").Text);

                // Block's shading is set to 0 before Analyze. The message box must list hidden
                // Drafted and undetectable Mystery but not the childless Empty. No run may start,
                // and Block's shading must stay 0.
                string text = null;
                Session.OnModal(f => { text = Session.TextOf(f); f.Close(); });
                s.Node("Block").ShadingMode = 0;
                s.Click("btnAnalyze");
                Assert.Contains("hidden nodes are the following:\r\n\r\n\tDrafted", text);
                Assert.Contains("could not be detected\r\n\r\n\tMystery", text);
                Assert.DoesNotContain("Empty", text);
                Assert.Null(s.Get<object>("analysisInvoke"));
                Assert.Equal(0, s.Node("Block").ShadingMode);
            }, root =>
            {
                // Runs on the loaded root before the view is built: hides Drafted and adds an
                // unknown-type node and a part with no children.
                root.Children.First(c => c.Name == "Drafted").Visible = false;
                root.AddChild(new SF_Node("Mystery", SF_NodeType.NODE_TYPE_UNKNOWN));
                root.AddChild(new SF_Node("Empty", SF_NodeType.NODE_TYPE_PART));
            });
        }

        [Fact]
        public void LimitMinNeverRisesAboveMax()
        {
            Session.Run(s =>
            {
                s.Open();
                // Setting min to 1 clamps it to 0.8, the max at that moment. Setting max to 0.5
                // clamps it up to min, 0.8. The settings object follows the fields both times.
                NumericUpDown min = s.Get<NumericUpDown>("numLimitMin"), max = s.Get<NumericUpDown>("numLimitMax");
                min.Value = 1;
                Assert.Equal(0.8m, min.Value);
                Assert.Equal(0.8m, s.Form.analyzeSettings.limitMin);
                max.Value = 0.5m;
                Assert.Equal(0.8m, max.Value);
                Assert.Equal(0.8m, s.Form.analyzeSettings.limitMax);
            });
        }

        [Fact]
        public void HistoryKeepsItsBoundsCutsRedoAndDropsTheOldest()
        {
            // Undo on an empty history gives null, and a single entry cannot be undone because it
            // is the current state. After 0, 1, 2 an undo returns 1. Pushing 3 then drops the redo
            // of 2, so the next undos return 1, 0 and finally null.
            SelUndoRedoProcessor history = new SelUndoRedoProcessor();
            Assert.Null(history.Undo());
            ArrayList[] cells = Enumerable.Range(0, 12).Select(i => new ArrayList { i }).ToArray();
            history.Push(cells[0]);
            Assert.False(history.canUndo());
            history.Push(cells[1]);
            history.Push(cells[2]);
            Assert.Null(history.Redo());
            Assert.Same(cells[1], history.Undo());
            history.Push(cells[3]);
            Assert.False(history.canRedo());
            Assert.Same(cells[1], history.Undo());
            Assert.Same(cells[0], history.Undo());
            Assert.Null(history.Undo());

            // After a flush, cells 1 to 11 are pushed. Nine undos walk back from 11 to 2 and stop,
            // so the history holds ten entries and cell 1 was dropped.
            history.Flush();
            foreach (ArrayList cell in cells.Skip(1)) history.Push(cell);
            ArrayList oldest = null;
            for (int i = 0; i < 9; i++) oldest = history.Undo();
            Assert.Same(cells[2], oldest);
            Assert.False(history.canUndo());
        }

        [Fact]
        public void ProfileIsReadBackAndAMissingFileOrBadNumberFails()
        {
            // Only the rectangle's position is read back. A missing file fails the load. A bad top
            // value fails it too, but left has already been read as 7, so values are read in order
            // up to the first bad one.
            string file = SettingsProfileProcessor.GetProfileXmlName();
            SettingsProfileProcessor.StoreProfile(new Rectangle(-40, 30, 300, 200));
            Point point = new Point();
            Assert.True(SettingsProfileProcessor.LoadProfile(ref point));
            Assert.Equal(new Point(-40, 30), point);

            File.Delete(file);
            Assert.False(SettingsProfileProcessor.LoadProfile(ref point));

            File.WriteAllText(file, "<p><DisplayPosition><left>7</left><top>x</top></DisplayPosition></p>");
            Assert.False(SettingsProfileProcessor.LoadProfile(ref point));
            Assert.Equal(7, point.X);
            File.Delete(file);
        }

        [Fact]
        public void AnalysisResultCountsAndFiltersItsRows()
        {
            Session.Run(s =>
            {
                // Done is processed and shaded, Unshaded is processed but not shaded, and Failed
                // is not processed. Both non-successes count as failed, giving 2.
                ArrayList nodes = new ArrayList();
                foreach (string name in new[] { "Done", "Unshaded", "Failed" })
                {
                    AnalysisSetting node = new AnalysisSetting();
                    node.originalNode = new SF_Node(name, SF_NodeType.NODE_TYPE_PART);
                    node.isProcessing = name != "Failed";
                    node.isShading = name == "Done";
                    nodes.Add(node);
                }
                AnalysisResult result = new AnalysisResult();
                result.Initialize(nodes);
                FieldInfo[] fields = typeof(AnalysisResult).GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
                // Local helpers read the result's private fields by name. Rows takes the second
                // cell of each grid row and skips nulls, such as the empty new row.
                T Get<T>(string name) => (T)fields.First(f => f.Name == name).GetValue(result);
                string[] Rows() => Get<DataGridView>("dataGridView").Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value as string).Where(v => v != null).ToArray();

                Assert.Equal("Total prepared for analysis: 3 / Failed analysis: 2", result.Text);
                Assert.Equal(new[] { "Success: 1", "Unprocessed: 1", "Unshaded: 1" }, new[] { "chkSuccess", "chkUnprocess", "chkUnshading" }.Select(n => Get<CheckBox>(n).Text));
                // At first only the unsuccessful rows show. Checking Success adds Done, and
                // unchecking the other two leaves only Done.
                Assert.Equal(new[] { "Unshaded", "Failed" }, Rows());
                Get<CheckBox>("chkSuccess").Checked = true;
                Assert.Equal(new[] { "Done", "Unshaded", "Failed" }, Rows());
                Get<CheckBox>("chkUnprocess").Checked = false;
                Get<CheckBox>("chkUnshading").Checked = false;
                Assert.Equal(new[] { "Done" }, Rows());
                result.Dispose();
            });
        }

        [Fact]
        public void CloseDuringARunAsksAndOnYesStopsThenCloses()
        {
            Session.Run(s =>
            {
                FormDraftAngleAnalysis form = s.Open();
                // The progress sink records the last label the run reports.
                JobTests.Progress progress = new JobTests.Progress();
                UpdateProgresssEvents.Advise(progress);
                s.Click("btnAnalyze");
                // Answering No to the close prompt keeps the form and the run alive. Answering Yes
                // stops the run, reports Analysis Break, resets Drafted's shading to 0 and then
                // disposes the form.
                Session.OnModal(f => Session.ClickButton(f, "No"));
                form.Close();
                Session.Pump();
                Assert.False(form.IsDisposed);

                Session.OnModal(f => Session.ClickButton(f, "Yes"));
                form.Close();
                Session.PumpUntil(() => form.IsDisposed);
                UpdateProgresssEvents.Unadvise(progress);
                Assert.Equal("Analysis Break", progress.lastLabel);
                Assert.Equal(0, s.Node("Drafted").ShadingMode);
            });
        }

        [Fact]
        public void CancelCurrentOperationStopsARunningAnalysis()
        {
            Session.Run(s =>
            {
                s.Open();
                JobTests.Progress progress = new JobTests.Progress();
                UpdateProgresssEvents.Advise(progress);
                s.Click("btnAnalyze");
                // The toolbar cancel ends the run: analysisInvoke is cleared, Analysis Break is
                // reported, Drafted's shading is reset to 0 and Analyze is enabled again.
                s.ClickTool("toolStrip_btnCancel");
                Session.PumpUntil(() => s.Get<object>("analysisInvoke") == null);
                UpdateProgresssEvents.Unadvise(progress);
                Assert.Equal("Analysis Break", progress.lastLabel);
                Assert.Equal(0, s.Node("Drafted").ShadingMode);
                Assert.True(s.Get<Button>("btnAnalyze").Enabled);
            });
        }
    }
}
