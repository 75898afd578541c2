/*
 * Sets up a test host: writes a small OBJ model to the temp folder, loads it, lets a test edit the
 * root, wraps it in an XView and creates the plug-in from the test assembly's folder. Open runs
 * the plug-in command and keeps the newest form, so Open must come before any Get, Click or tree
 * helper, which all use Form. The helpers find scene and tree nodes, read form fields by
 * reflection, click controls and tree nodes, answer modal dialogs from timers and pump messages.
 * Run queues each test body to one STA background thread and rethrows any failure on the calling
 * thread.
 */
using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Actify.SpinFirePro.Interop;
using Actify.SpinFirePro.Interop.DispatchInterfaces;
using Actify.XView3D;
using Actify.XView3D.Interop;
using DraftAngleAnalysisPlugin;
using Xunit;

namespace DraftAngleAnalysisPlugin.Tests
{
    /// <summary>
    /// A host with a small model: the plug-in is registered and created as the host does, and its
    /// window is driven on one UI thread shared by all tests.
    /// </summary>
    public sealed class Session : IDisposable
    {
        // Block: Top faces +Z, Wall +X, Under -Z. Drafted: a wall whose normal is 88 degrees off +Z.
        // Bare: a surface without normals.
        public const string Model =
            "v 0 0 1\nv 1 0 1\nv 0 1 1\nv 1 0 0\nv 1 1 0\nv 1 0 1\n" +
            "vn 0 0 1\nvn 1 0 0\nvn 0 0 -1\nvn 0.99939083 0 0.0348995\n" +
            "o Block\ng Top\nf 1//1 2//1 3//1\ng Wall\nf 4//2 5//2 6//2\ng Under\nf 1//3 3//3 2//3\n" +
            "o Drafted\ng Side\nf 4//4 5//4 6//4\n" +
            "o Bare\ng Plain\nf 1 2 3\n";

        public static readonly string Folder = Path.GetDirectoryName(typeof(Session).Assembly.Location);

        public readonly XView View;
        public readonly IPlugIn PlugIn;
        public FormDraftAngleAnalysis Form;

        public Session(Action<SF_Node> edit = null)
        {
            // The model file has a fixed name in the temp folder, so every session rewrites it;
            // Run executes sessions one at a time on the single UI thread.
            string path = Path.Combine(Path.GetTempPath(), "model.obj");
            File.WriteAllText(path, Model);
            SF_Node root = ObjLoader.Load(path);
            if (edit != null) edit(root);
            View = new XView(root);
            PlugIn = PlugInLoader.Create(Folder);
        }

        /// <summary>The host's plug-in command.</summary>
        public FormDraftAngleAnalysis Open()
        {
            PlugIn.Run(View);
            // Takes the last plug-in form in OpenForms as the one just opened, then pumps so it
            // can finish loading.
            Form = Application.OpenForms.OfType<FormDraftAngleAnalysis>().Last();
            Pump(200);
            return Form;
        }

        public SF_Node Node(string path)
        {
            // Walks the path one name at a time; First throws when a name is missing, and with
            // duplicate names the first child wins.
            SF_Node node = (SF_Node)View.SceneGetRootNode();
            foreach (string name in path.Split('/'))
                node = node.Children.First(c => c.Name == name);
            return node;
        }

        /// <summary>The colour of the node's first triangle corner, or Empty when it has none.</summary>
        public Color ColourOf(string path)
        {
            int[] colours = Node(path).VertexColors;
            return colours == null ? Color.Empty : Color.FromArgb(colours[0], colours[1], colours[2]);
        }

        public TreeNode TreeNode(string name)
        {
            // Depth-first search over the whole tree; the first node with matching text wins.
            return All(Form.AssemblyTreeView.Nodes).First(n => n.Text == name);
        }

        public static System.Collections.Generic.IEnumerable<TreeNode> All(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                yield return node;
                foreach (TreeNode child in All(node.Nodes)) yield return child;
            }
        }

        public T Get<T>(string field)
        {
            return Field<T>(Form, field);
        }

        private static T Field<T>(FormDraftAngleAnalysis form, string field)
        {
            // Looks up public and non-public instance fields. An unknown name makes GetField
            // return null and fails with a NullReferenceException, and a wrong T fails the cast.
            return (T)typeof(FormDraftAngleAnalysis).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(form);
        }

        public void Click(string button)
        {
            // Pumps after the click so that handlers posted to the message queue run before the
            // test checks the result.
            Get<Button>(button).PerformClick();
            Pump();
        }

        public void ClickTool(string item)
        {
            Get<ToolStripItem>(item).PerformClick();
            Pump();
        }

        /// <summary>Clicks a tree node, holding Ctrl or Shift when given.</summary>
        public void ClickNode(string name, Keys modifier = Keys.None)
        {
            TreeNode node = TreeNode(name);
            // The node is scrolled into view and laid out first so that its Bounds are valid. The
            // click lands 2 pixels inside its left edge, halfway down.
            node.EnsureVisible();
            Pump();
            Hold(modifier, () => Raise(Form.AssemblyTreeView, "OnMouseClick",
                new MouseEventArgs(MouseButtons.Left, 1, node.Bounds.X + 2, node.Bounds.Y + node.Bounds.Height / 2, 0)));
            Pump();
        }

        public string[] Selected()
        {
            // Sorted by text so comparisons do not depend on the order of selection.
            return ((MultiSelectTreeView)Form.AssemblyTreeView).SelectedNodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(n => n).ToArray();
        }

        /// <summary>Runs an analysis to its end; an Analysis Result dialog is closed and returned.</summary>
        public string Analyze()
        {
            string result = null;
            // The timer closes the first result dialog and keeps its caption. The using block
            // disposes the timer if no dialog ever appeared, leaving the result null.
            using (OnModal(f => { result = f.Text; f.Close(); }))
            {
                Click("btnAnalyze");
                PumpUntil(() => Get<object>("analysisInvoke") == null);
            }
            return result;
        }

        public static void Raise(Control control, string method, EventArgs e)
        {
            // Finds the overload whose parameter type is exactly the runtime type of e, then calls
            // the protected handler directly.
            control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null)
                .Invoke(control, new object[] { e });
        }

        /// <summary>Holds a modifier key as the X11 keyboard state shows it to Control.ModifierKeys.</summary>
        public static void Hold(Keys modifier, System.Action action)
        {
            // Mono's X11 backend keeps key states in a byte table indexed by virtual key code. 16
            // and 17 are Shift and Control, and 0x80 marks a key as down. Any other modifier, None
            // included, writes 0 to entry 0. The finally releases the key even if the action
            // throws.
            Type x11 = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11");
            object keyboard = x11.GetField("Keyboard", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            byte[] keys = (byte[])keyboard.GetType().GetField("key_state_table", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(keyboard);
            int index = modifier == Keys.Shift ? 16 : modifier == Keys.Control ? 17 : 0;
            keys[index] = (byte)(index == 0 ? 0 : 0x80);
            try { action(); }
            finally { keys[index] = 0; }
        }

        /// <summary>
        /// Holds the failure from an OnModal action or the watchdog. Run clears it before each body
        /// and throws it afterwards.
        /// </summary>
        private static Exception modalError;

        /// <summary>Acts on the next modal dialog once it is open.</summary>
        public static System.Windows.Forms.Timer OnModal(Action<Form> act)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            // Polls every 100 ms for the last visible modal form, then stops and disposes itself
            // so it acts only once. If the action throws, the error is kept and the dialog closed
            // so the modal loop returns and the UI thread does not block.
            timer.Interval = 100;
            timer.Tick += (s, e) =>
            {
                Form modal = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                if (modal == null) return;
                timer.Stop();
                timer.Dispose();
                try { act(modal); }
                catch (Exception ex)
                {
                    modalError = ex;
                    modal.Close();
                }
            };
            timer.Start();
            return timer;
        }

        /// <summary>Text of a dialog: its caption and the strings it holds (a message box's text).</summary>
        public static string TextOf(Form form)
        {
            // Joins the caption, every private string field of the dialog's type (where a message
            // box keeps its text) and the text of every nested control.
            return form.Text + "\n" + string.Join("\n", form.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                .Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(form)))
                + string.Join("\n", All(form.Controls).Select(c => c.Text));
        }

        private static System.Collections.Generic.IEnumerable<Control> All(Control.ControlCollection controls)
        {
            foreach (Control control in controls)
            {
                yield return control;
                foreach (Control child in All(control.Controls)) yield return child;
            }
        }

        public static void ClickButton(Form form, string text)
        {
            // Ampersands are stripped so "&Yes" matches "Yes"; First throws if no button has that
            // text.
            All(form.Controls).OfType<Button>().First(b => b.Text.Replace("&", "") == text).PerformClick();
        }

        public static void Pump(int ms = 50)
        {
            // Runs the message loop for at least ms milliseconds, sleeping 10 ms between passes,
            // and always at least once, even for 0.
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            do
            {
                Application.DoEvents();
                Thread.Sleep(10);
            } while (DateTime.Now < end);
        }

        public static void PumpUntil(Func<bool> condition, int timeoutMs = 20000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            // The condition is checked before each pump. The test fails with "timed out" after 20
            // s by default.
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Pump(20);
            }
        }

        public void Dispose()
        {
            // Copied to a list because closing a form changes OpenForms. Each form is given time
            // to finish both its analysis and its reset, or to be disposed, before it is closed.
            foreach (FormDraftAngleAnalysis form in Application.OpenForms.OfType<FormDraftAngleAnalysis>().ToList())
            {
                PumpUntil(() => form.IsDisposed || (Field<object>(form, "analysisInvoke") == null && Field<object>(form, "resetAnalysisInvoke") == null));
                if (!form.IsDisposed) form.Close();
            }
            Pump();
        }

        // One thread for every window: WinForms under Mono keeps a message queue per thread.
        private static readonly BlockingCollection<System.Action> work = new BlockingCollection<System.Action>();

        static Session()
        {
            // Runs queued actions in order on one thread. It is a background thread so it does not
            // keep the process alive, and it is STA as WinForms requires.
            Thread thread = new Thread(() => { foreach (System.Action action in work.GetConsumingEnumerable()) action(); });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        /// <summary>Runs a test body with a new session on the UI thread.</summary>
        public static void Run(Action<Session> body, Action<SF_Node> edit = null)
        {
            // Blocks the caller until the queued body has finished; a failure is rethrown wrapped,
            // with the original as its inner exception.
            Exception error = null;
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                work.Add(() =>
                {
                    try
                    {
                        modalError = null;
                        // A dialog that no test step answers is closed and fails the test.
                        System.Windows.Forms.Timer watchdog = new System.Windows.Forms.Timer();
                        // Fires after 15 s, under PumpUntil's 20 s default, so a stuck dialog
                        // fails the test before a wait times out. It keeps firing every 15 s while
                        // the body runs.
                        watchdog.Interval = 15000;
                        watchdog.Tick += (s, e) =>
                        {
                            foreach (Form modal in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                            {
                                modalError = new Exception("Unanswered dialog: " + TextOf(modal));
                                modal.Close();
                            }
                        };
                        watchdog.Start();
                        try
                        {
                            using (Session session = new Session(edit)) body(session);
                        }
                        finally { watchdog.Dispose(); }
                        // Reached only if the body itself did not throw, so the body's own
                        // exception takes precedence over a dialog failure.
                        if (modalError != null) throw modalError;
                    }
                    catch (Exception ex) { error = ex; }
                    done.Set();
                });
                done.WaitOne();
            }
            if (error != null) throw new Exception(error.Message, error);
        }
    }
}
