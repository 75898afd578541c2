// Stand-in for the host viewer's interop: the scene node, point, vector and reference frame types.
using System;

namespace Actify.XView3D
{
    public enum SF_NodeType
    {
        NODE_TYPE_UNKNOWN,
        NODE_TYPE_ASSEMBLY,
        NODE_TYPE_PART,
        NODE_TYPE_ELEMENT
    }

    public enum SF_VisibilityStatus
    {
        VS_VISIBLE,
        VS_HIDDEN,
        VS_PARTIALLY_VISIBLE
    }

    [Flags]
    public enum SF_ShadingMode
    {
        SF_SHADING_DEFAULT = 0,
        SF_SHADING_PRIMARY_IS_ELEMENT = 1,
        SF_SHADING_VERTEX_COLOR = 2
    }

    public interface ISF_Node
    {
        int id { get; }
        string Name { get; }
        SF_NodeType NodeType { get; }
        int ChildrenCount { get; }
        object get_ChildItem(int index); // 1-based
        SF_VisibilityStatus GetVisibilityStatus();
        void SetShadingMode(short mode);

        // Three point and normal indices a triangle (uint.MaxValue: no normal), one component a triangle.
        void GetTriangles(out double[] points, out uint[] pointIndices, out double[] normals, out uint[] normalIndices, out uint[] components, out uint count);
        void SetVerticesColor(int[] colors);
    }

    public interface SF_Point
    {
        double x { get; set; }
        double y { get; set; }
        double z { get; set; }
    }

    public class SF_PointClass : SF_Point
    {
        public double x { get; set; }
        public double y { get; set; }
        public double z { get; set; }
    }

    public interface SF_Vector
    {
        double x { get; set; }
        double y { get; set; }
        double z { get; set; }
    }

    public class SF_VectorClass : SF_Vector
    {
        public double x { get; set; }
        public double y { get; set; }
        public double z { get; set; }
    }

    public interface ISF_ReferenceFrame
    {
        string UserID { get; set; }
        int id { get; }
        bool Active { get; set; }
    }

    public interface SF_ReferenceFrame : ISF_ReferenceFrame
    {
        bool Visible { get; set; }
        void SetOrigin(SF_Point origin, SF_ReferenceFrame inFrame);
        void SetZAxis(SF_Vector z, SF_ReferenceFrame inFrame);
        void SetChangerName(string name);
        void SetCreatorName(string name);
        SF_Vector GetXAxis(SF_ReferenceFrame inFrame);
        SF_Vector GetYAxis(SF_ReferenceFrame inFrame);
        SF_Vector GetZAxis(SF_ReferenceFrame inFrame);
    }
}
