// Stand-in for the host viewer's interop: the viewer object (scene, reference frames, views, picking, events).
using System;
using System.Collections;
using System.Collections.Generic;
using Actify.XView3D.Interop;
using Actify.XView3D.Interop.DispatchInterfaces;

namespace Actify.XView3D
{
    public class XView
    {
        private readonly SF_Node root;
        private readonly List<ViewInfo> views = new List<ViewInfo>();
        private int nextFrameId = 1;
        private int nextViewId = 1;

        public XView(SF_Node root)
        {
            this.root = root;
            PickingTypeName = "NONE";
            ReferenceFrames = new SF_ReferenceFrames(this);
            ReferenceFrame baseFrame = new ReferenceFrame(this, 0, "Base Frame");
            baseFrame.Visible = true;
            ReferenceFrames.Add(baseFrame);
            baseFrame.Active = true;
            Attach(root);
        }

        public event XViewEvents_ActiveFrameChangedEventHandler ActiveFrameChanged;
        public event XViewEvents_FrameRemovedFromSceneEventHandler FrameRemovedFromScene;
        public event XViewEvents_ReferenceFrameChangedEventHandler ReferenceFrameChanged;
        public event XViewEvents_UpdatePartEventHandler UpdatePart;
        public event XViewEvents_UpdatePartElementEventHandler UpdatePartElement;
        public event XViewEvents_RemovedNodeEventHandler RemovedNode;
        public event XViewEvents_PickedEventHandler Picked;

        /// <summary>
        /// Raised after any change the host window shows; may come on a worker thread.
        /// </summary>
        public event Action SceneChanged;

        public SF_ReferenceFrames ReferenceFrames { get; private set; }
        public string PickingTypeName { get; private set; }

        public IList<ViewInfo> Views
        {
            get { return views.AsReadOnly(); }
        }

        public ISF_Node SceneGetRootNode()
        {
            return root;
        }

        public SF_ReferenceFrame CreateReferenceFrame()
        {
            int id = nextFrameId++;
            return new ReferenceFrame(this, id, "Reference Frame " + id);
        }

        public void PickingType(string type)
        {
            PickingTypeName = type;
        }

        /// <summary>
        /// Raises Picked with the centroid and unit normal of the element's first triangle.
        /// </summary>
        public void Pick(ISF_Node element)
        {
            SF_Node node = (SF_Node)element;
            if (PickingTypeName == "NONE" || node.PointIndices.Count == 0)
            {
                return;
            }
            double[] c = new double[9];
            for (int i = 0; i < 9; i++)
            {
                c[i] = node.Points[(int)node.PointIndices[i / 3] * 3 + i % 3];
            }
            double[] a = { c[3] - c[0], c[4] - c[1], c[5] - c[2] }, b = { c[6] - c[0], c[7] - c[1], c[8] - c[2] };
            double[] n = ReferenceFrame.Normalize(ReferenceFrame.Cross(a, b));
            SF_Point point = new SF_PointClass();
            point.x = (c[0] + c[3] + c[6]) / 3;
            point.y = (c[1] + c[4] + c[7]) / 3;
            point.z = (c[2] + c[5] + c[8]) / 3;
            SF_Vector normal = new SF_VectorClass();
            normal.x = n[0];
            normal.y = n[1];
            normal.z = n[2];
            Picked?.Invoke(node.Part, node, point, normal);
        }

        public void SetNodeVisible(ISF_Node node, bool visible)
        {
            SF_Node sceneNode = (SF_Node)node;
            if (sceneNode.Visible != visible)
            {
                sceneNode.Visible = visible;
                RaiseVisibilityChanged(sceneNode);
                RaiseSceneChanged();
            }
        }

        public void RemoveNode(ISF_Node node)
        {
            SF_Node sceneNode = (SF_Node)node;
            SF_Node part = sceneNode.Part ?? sceneNode;
            if (sceneNode.Parent == null)
            {
                return;
            }
            sceneNode.Parent.Children.Remove(sceneNode);
            sceneNode.Parent = null;
            RemovedNode?.Invoke(part.InstanceGuid, sceneNode.NodeType == SF_NodeType.NODE_TYPE_ELEMENT ? sceneNode.id : -1);
            RaiseSceneChanged();
        }

        public int NewView()
        {
            ViewInfo view = new ViewInfo(nextViewId++);
            view.Name = "View " + view.Id;
            views.Add(view);
            RaiseSceneChanged();
            return view.Id;
        }

        public void ViewSetName(int view, string name)
        {
            FindView(view).Name = name;
            RaiseSceneChanged();
        }

        public string ViewGetName(int view)
        {
            return FindView(view).Name;
        }

        public void ViewDelete(int view)
        {
            views.Remove(FindView(view));
            RaiseSceneChanged();
        }

        public void ViewSetHidden(int view, bool hidden)
        {
            FindView(view).Hidden = hidden;
            RaiseSceneChanged();
        }

        public void ViewCaptureGeoState(int view, ISF_Node root)
        {
            ViewInfo info = FindView(view);
            info.States.Clear();
            Capture(info, (SF_Node)root);
            RaiseSceneChanged();
        }

        public void ViewApply(int view, int flags)
        {
            foreach (KeyValuePair<SF_Node, ViewInfo.NodeState> entry in FindView(view).States)
            {
                SF_Node node = entry.Key;
                if (!IsInScene(node))
                {
                    continue;
                }
                node.ShadingMode = entry.Value.ShadingMode;
                node.VertexColors = entry.Value.VertexColors;
                if (node.Visible != entry.Value.Visible)
                {
                    node.Visible = entry.Value.Visible;
                    RaiseVisibilityChanged(node);
                }
            }
            RaiseSceneChanged();
        }

        public int ViewGetStart()
        {
            ViewInfo start = views.Find(v => v.IsStart);
            return start != null ? start.Id : -1;
        }

        public void ViewSetAsStart(int view)
        {
            foreach (ViewInfo info in views)
            {
                info.IsStart = info.Id == view;
            }
            RaiseSceneChanged();
        }

        internal void RaiseSceneChanged()
        {
            SceneChanged?.Invoke();
        }

        internal void RaiseActiveFrameChanged(int frameID, int oldFrameID)
        {
            ActiveFrameChanged?.Invoke(frameID, oldFrameID);
            RaiseSceneChanged();
        }

        internal void RaiseFrameRemoved(int objID)
        {
            FrameRemovedFromScene?.Invoke(objID);
            RaiseSceneChanged();
        }

        internal void RaiseReferenceFrameChanged(int objID)
        {
            ReferenceFrameChanged?.Invoke(objID);
            RaiseSceneChanged();
        }

        private void RaiseVisibilityChanged(SF_Node node)
        {
            if (node.NodeType == SF_NodeType.NODE_TYPE_PART)
            {
                UpdatePart?.Invoke(node.id);
            }
            else if (node.NodeType == SF_NodeType.NODE_TYPE_ELEMENT)
            {
                UpdatePartElement?.Invoke(node.Part.InstanceGuid, node.id);
            }
        }

        private void Attach(SF_Node node)
        {
            node.Changed = RaiseSceneChanged;
            node.Children.ForEach(Attach);
        }

        private bool IsInScene(SF_Node node)
        {
            while (node.Parent != null)
            {
                node = node.Parent;
            }
            return node == root;
        }

        private void Capture(ViewInfo info, SF_Node node)
        {
            ViewInfo.NodeState state = new ViewInfo.NodeState();
            state.ShadingMode = node.ShadingMode;
            state.VertexColors = node.VertexColors;
            state.Visible = node.Visible;
            info.States[node] = state;
            foreach (SF_Node child in node.Children)
            {
                Capture(info, child);
            }
        }

        private ViewInfo FindView(int view)
        {
            return views.Find(v => v.Id == view);
        }
    }

    public class SF_ReferenceFrames : IEnumerable
    {
        private readonly XView owner;
        private readonly List<SF_ReferenceFrame> frames = new List<SF_ReferenceFrame>();

        public SF_ReferenceFrames(XView owner)
        {
            this.owner = owner;
        }

        public SF_ReferenceFrame GetFromID(int id)
        {
            return frames.Find(f => f.id == id);
        }

        public SF_ReferenceFrame GetActive()
        {
            return frames.Find(f => f.Active);
        }

        public void Add(SF_ReferenceFrame frame)
        {
            frames.Add(frame);
            owner.RaiseReferenceFrameChanged(frame.id);
        }

        public void Remove(int id)
        {
            frames.Remove(GetFromID(id));
            owner.RaiseFrameRemoved(id);
        }

        public IEnumerator GetEnumerator()
        {
            return frames.GetEnumerator();
        }
    }

    /// <summary>
    /// A saved view: its name, flags and the captured state of each node.
    /// </summary>
    public class ViewInfo
    {
        internal readonly Dictionary<SF_Node, NodeState> States = new Dictionary<SF_Node, NodeState>();

        public ViewInfo(int id)
        {
            Id = id;
        }

        public int Id { get; private set; }
        public string Name { get; set; }
        public bool Hidden { get; set; }
        public bool IsStart { get; set; }

        internal class NodeState
        {
            public short ShadingMode;
            public int[] VertexColors;
            public bool Visible;
        }
    }
}
