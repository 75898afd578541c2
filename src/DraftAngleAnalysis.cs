using System.Runtime.InteropServices;
using System.Windows.Forms;
using Actify.XView3D;
using Actify.SpinFirePro.Interop.DispatchInterfaces;

namespace DraftAngleAnalysisPlugin
{
    /// <summary>
    /// The class the host viewer creates from its COM registration and calls from its plug-in
    /// command. One analysis window is open at a time; the settings are kept for the session.
    /// </summary>
    [ComVisible(true)]
    [Guid("43E4A097-9B39-4BE1-8F07-0CAD54C6EAD7")]
    public class DraftAngleAnalysis : IPlugIn, ICloseFormEvent
    {
        private FormDraftAngleAnalysis form     = null;
        private AnalyzeSettings        settings = null;

        public void Run(XView xview)
        {
            // A second command while the window is open only brings it to the front.
            if (form != null)
            {
                form.Activate();
                return;
            }

            if (settings == null) settings = new AnalyzeSettings();
            form = new FormDraftAngleAnalysis(xview, settings);

            ulong multiSelectIndex = 0;
            form.partInstCount = AddTreeNode(form.AssemblyTreeView.Nodes, xview.SceneGetRootNode(), ref multiSelectIndex);
            // The checks show the visibility of each node in the viewer.
            form.UpdateCheckStates(form.AssemblyTreeView.Nodes);

            CloseFormEvent.Advise(this);
            form.Show();
        }

        public void CloseFormProgress()
        {
            // The next command opens a new window.
            form = null;
            CloseFormEvent.Unadvise(this);
        }

        /// <summary>
        /// Adds the scene node and everything below it, numbered in tree order for Shift ranges.
        /// Returns the number of parts added.
        /// </summary>
        private int AddTreeNode(TreeNodeCollection nodes, ISF_Node sceneNode, ref ulong multiSelectIndex)
        {
            ThreeStateTreeNode node = new ThreeStateTreeNode(sceneNode.Name);
            ItemInfo itemInfo = new ItemInfo();
            itemInfo.originalNode = sceneNode;
            itemInfo.multiSelectIndex = multiSelectIndex++;
            node.Tag = itemInfo;

            // Indices of CreateTreeViewImageList: 0 assembly, 1 item, 2 surface, 5 fail.
            switch (sceneNode.NodeType)
            {
                case SF_NodeType.NODE_TYPE_ASSEMBLY: node.ImageIndex = 0; break;
                case SF_NodeType.NODE_TYPE_PART:     node.ImageIndex = 1; break;
                case SF_NodeType.NODE_TYPE_ELEMENT:  node.ImageIndex = 2; break;
                default:                             node.ImageIndex = 5; break;
            }
            node.SelectedImageIndex = node.ImageIndex;
            nodes.Add(node);

            int partCount = (sceneNode.NodeType == SF_NodeType.NODE_TYPE_PART) ? 1 : 0;
            for (int i = 1; i <= sceneNode.ChildrenCount; i++)
                partCount += AddTreeNode(node.Nodes, sceneNode.get_ChildItem(i) as ISF_Node, ref multiSelectIndex);
            return partCount;
        }
    }
}
