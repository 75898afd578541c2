// Stand-in for the host program's main window: scene tree, frames, views and the plug-in command.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Actify.SpinFirePro.Interop.DispatchInterfaces;
using Actify.XView3D;
using Actify.XView3D.Interop;

namespace Actify.SpinFirePro.Interop
{
    public class HostWindow : Form
    {
        private readonly XView xview;
        private readonly IPlugIn plugIn;
        private readonly TreeView sceneTree = new TreeView();
        private readonly ListBox frameList = new ListBox();
        private readonly ListBox viewList = new ListBox();
        private readonly List<int> frameIds = new List<int>();
        private readonly List<int> viewIds = new List<int>();
        private bool refreshing;
        private TreeNode toSelect;

        public HostWindow(XView xview, IPlugIn plugIn)
        {
            this.xview = xview;
            this.plugIn = plugIn;
            Text = "Host Viewer - " + xview.SceneGetRootNode().Name;
            Size = new System.Drawing.Size(800, 600);

            sceneTree.Dock = DockStyle.Fill;
            sceneTree.CheckBoxes = true;
            sceneTree.HideSelection = false;
            sceneTree.AfterCheck += sceneTree_AfterCheck;
            sceneTree.NodeMouseDoubleClick += sceneTree_NodeMouseDoubleClick;
            sceneTree.KeyDown += sceneTree_KeyDown;
            frameList.Dock = DockStyle.Top;
            frameList.Height = 150;
            frameList.DoubleClick += frameList_DoubleClick;
            frameList.KeyDown += frameList_KeyDown;
            viewList.Dock = DockStyle.Fill;
            viewList.DoubleClick += viewList_DoubleClick;
            Button runButton = new Button();
            runButton.Dock = DockStyle.Bottom;
            runButton.Text = "Draft Angle Analysis";
            runButton.Enabled = plugIn != null;
            runButton.Click += runButton_Click;

            Panel side = new Panel();
            side.Dock = DockStyle.Right;
            side.Width = 260;
            side.Controls.AddRange(new Control[] { viewList, NewLabel("Views"), frameList, NewLabel("Reference frames"), runButton });
            Controls.Add(sceneTree);
            Controls.Add(side);

            xview.SceneChanged += xview_SceneChanged;
            RefreshDisplay();
        }

        private static Label NewLabel(string text)
        {
            Label label = new Label();
            label.Text = text;
            label.Dock = DockStyle.Top;
            label.Height = 20;
            return label;
        }

        private void xview_SceneChanged()
        {
            // Always posted, so the tree is never rebuilt inside one of its own events.
            if (IsHandleCreated && !IsDisposed)
            {
                BeginInvoke(new MethodInvoker(RefreshDisplay));
            }
        }

        private void RefreshDisplay()
        {
            refreshing = true;
            SF_Node selected = sceneTree.SelectedNode != null ? (SF_Node)sceneTree.SelectedNode.Tag : null;
            sceneTree.BeginUpdate();
            sceneTree.Nodes.Clear();
            toSelect = null;
            sceneTree.Nodes.Add(NewTreeNode((SF_Node)xview.SceneGetRootNode(), selected));
            sceneTree.ExpandAll();
            sceneTree.SelectedNode = toSelect;
            sceneTree.EndUpdate();

            frameList.Items.Clear();
            frameIds.Clear();
            foreach (SF_ReferenceFrame frame in xview.ReferenceFrames)
            {
                frameList.Items.Add((frame.Active ? "* " : "  ") + frame.UserID);
                frameIds.Add(frame.id);
            }
            viewList.Items.Clear();
            viewIds.Clear();
            foreach (ViewInfo view in xview.Views)
            {
                if (!view.Hidden)
                {
                    viewList.Items.Add(view.Name + (view.IsStart ? " (start)" : ""));
                    viewIds.Add(view.Id);
                }
            }
            refreshing = false;
        }

        private TreeNode NewTreeNode(SF_Node node, SF_Node selected)
        {
            TreeNode treeNode = new TreeNode(NodeText(node));
            treeNode.Tag = node;
            treeNode.Checked = node.Visible;
            foreach (SF_Node child in node.Children)
            {
                treeNode.Nodes.Add(NewTreeNode(child, selected));
            }
            if (node == selected)
            {
                toSelect = treeNode;
            }
            return treeNode;
        }

        /// <summary>
        /// The name, the shading mode when not default, and each distinct colour with its corner
        /// count, e.g. "Wall [VERTEX_COLOR] #FF0000 x12, #00FF00 x6".
        /// </summary>
        public static string NodeText(SF_Node node)
        {
            string text = node.Name;
            if (node.ShadingMode != 0)
            {
                text += " [" + ((SF_ShadingMode)node.ShadingMode).ToString().Replace("SF_SHADING_", "") + "]";
            }
            if (node.VertexColors != null)
            {
                int[] c = node.VertexColors;
                text += " " + string.Join(", ", Enumerable.Range(0, c.Length / 3)
                    .Select(i => string.Format("#{0:X2}{1:X2}{2:X2}", c[i * 3], c[i * 3 + 1], c[i * 3 + 2]))
                    .GroupBy(colour => colour).Select(g => g.Key + " x" + g.Count()));
            }
            return text;
        }

        private void sceneTree_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (!refreshing)
            {
                xview.SetNodeVisible((SF_Node)e.Node.Tag, e.Node.Checked);
            }
        }

        private void sceneTree_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            SF_Node node = (SF_Node)e.Node.Tag;
            if (node.NodeType == SF_NodeType.NODE_TYPE_ELEMENT && xview.PickingTypeName != "NONE")
            {
                xview.Pick(node);
            }
        }

        private void sceneTree_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && sceneTree.SelectedNode != null)
            {
                xview.RemoveNode((SF_Node)sceneTree.SelectedNode.Tag);
            }
        }

        private void frameList_DoubleClick(object sender, EventArgs e)
        {
            if (frameList.SelectedIndex >= 0)
            {
                xview.ReferenceFrames.GetFromID(frameIds[frameList.SelectedIndex]).Active = true;
            }
        }

        private void frameList_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && frameList.SelectedIndex >= 0 && frameIds[frameList.SelectedIndex] != 0)
            {
                xview.ReferenceFrames.Remove(frameIds[frameList.SelectedIndex]);
            }
        }

        private void viewList_DoubleClick(object sender, EventArgs e)
        {
            if (viewList.SelectedIndex >= 0)
            {
                xview.ViewApply(viewIds[viewList.SelectedIndex], 0);
            }
        }

        private void runButton_Click(object sender, EventArgs e)
        {
            plugIn.Run(xview);
        }
    }
}
