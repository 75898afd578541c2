// Stand-in for the host viewer's interop: a scene node (assembly, part or surface) with its triangles.
using System;
using System.Collections.Generic;

namespace Actify.XView3D.Interop
{
    public class SF_Node : ISF_Node
    {
        private static int nextId = 1;

        public SF_Node(string name, SF_NodeType nodeType)
        {
            id = nextId++;
            Name = name;
            NodeType = nodeType;
            InstanceGuid = Guid.NewGuid().ToString("B").ToUpperInvariant();
        }

        public int id { get; private set; }
        public string Name { get; private set; }
        public SF_NodeType NodeType { get; private set; }
        public string InstanceGuid { get; private set; }
        public SF_Node Parent { get; internal set; }
        public readonly List<SF_Node> Children = new List<SF_Node>();

        /// <summary>
        /// The node's own switch, and its state: shading mode, R, G, B a corner (null if none).
        /// </summary>
        public bool Visible = true;
        public short ShadingMode;
        public int[] VertexColors;

        /// <summary>
        /// x, y, z triples; three indices a triangle into each, uint.MaxValue for no normal.
        /// </summary>
        public readonly List<double> Points = new List<double>();
        public readonly List<double> Normals = new List<double>();
        public readonly List<uint> PointIndices = new List<uint>();
        public readonly List<uint> NormalIndices = new List<uint>();

        // Called after the shading mode or colours change; the viewer sets it.
        internal Action Changed;

        public int ChildrenCount
        {
            get { return Children.Count; }
        }

        public SF_Node Part
        {
            get { return NodeType == SF_NodeType.NODE_TYPE_PART ? this : (Parent != null ? Parent.Part : null); }
        }

        public void AddChild(SF_Node child)
        {
            child.Parent = this;
            Children.Add(child);
        }

        public object get_ChildItem(int index)
        {
            return Children[index - 1];
        }

        public SF_VisibilityStatus GetVisibilityStatus()
        {
            for (SF_Node node = this; node != null; node = node.Parent)
            {
                if (!node.Visible)
                {
                    return SF_VisibilityStatus.VS_HIDDEN;
                }
            }
            return ChildrenStatus();
        }

        private SF_VisibilityStatus ChildrenStatus()
        {
            int visible = 0, hidden = 0;
            foreach (SF_Node child in Children)
            {
                SF_VisibilityStatus status = child.Visible ? child.ChildrenStatus() : SF_VisibilityStatus.VS_HIDDEN;
                visible += status == SF_VisibilityStatus.VS_VISIBLE ? 1 : 0;
                hidden += status == SF_VisibilityStatus.VS_HIDDEN ? 1 : 0;
            }
            if (visible == Children.Count)
            {
                return SF_VisibilityStatus.VS_VISIBLE;
            }
            return hidden == Children.Count ? SF_VisibilityStatus.VS_HIDDEN : SF_VisibilityStatus.VS_PARTIALLY_VISIBLE;
        }

        public void SetShadingMode(short mode)
        {
            ShadingMode = mode;
            OnChanged();
        }

        public void GetTriangles(out double[] points, out uint[] pointIndices, out double[] normals, out uint[] normalIndices, out uint[] components, out uint count)
        {
            List<double> allPoints = new List<double>(), allNormals = new List<double>();
            List<uint> allPointIndices = new List<uint>(), allNormalIndices = new List<uint>(), allComponents = new List<uint>();
            foreach (SF_Node surface in TriangleNodes())
            {
                uint pointOffset = (uint)allPoints.Count / 3, normalOffset = (uint)allNormals.Count / 3;
                allPoints.AddRange(surface.Points);
                allNormals.AddRange(surface.Normals);
                for (int i = 0; i < surface.PointIndices.Count; i++)
                {
                    uint normal = surface.NormalIndices[i];
                    allPointIndices.Add(surface.PointIndices[i] + pointOffset);
                    allNormalIndices.Add(normal == uint.MaxValue ? normal : normal + normalOffset);
                    if (i % 3 == 0)
                    {
                        allComponents.Add((uint)surface.id);
                    }
                }
            }
            points = allPoints.ToArray();
            pointIndices = allPointIndices.ToArray();
            normals = allNormals.ToArray();
            normalIndices = allNormalIndices.ToArray();
            components = allComponents.ToArray();
            count = (uint)allComponents.Count;
        }

        public void SetVerticesColor(int[] colors)
        {
            int offset = 0;
            foreach (SF_Node surface in TriangleNodes())
            {
                surface.VertexColors = new int[surface.PointIndices.Count * 3];
                Array.Copy(colors, offset, surface.VertexColors, 0, surface.VertexColors.Length);
                offset += surface.VertexColors.Length;
            }
            OnChanged();
        }

        /// <summary>
        /// The nodes whose triangles this node stands for: a surface itself, a part its surfaces.
        /// </summary>
        private List<SF_Node> TriangleNodes()
        {
            List<SF_Node> nodes = Children.FindAll(c => NodeType == SF_NodeType.NODE_TYPE_PART && c.NodeType == SF_NodeType.NODE_TYPE_ELEMENT);
            if (NodeType == SF_NodeType.NODE_TYPE_ELEMENT)
            {
                nodes.Add(this);
            }
            return nodes;
        }

        private void OnChanged()
        {
            Action changed = Changed;
            if (changed != null)
            {
                changed();
            }
        }
    }
}
