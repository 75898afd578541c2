// Stand-in for the host viewer's model import: reads a Wavefront OBJ file into a scene of parts and surfaces.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Actify.XView3D.Interop
{
    public static class ObjLoader
    {
        /// <summary>
        /// Returns the root assembly, named after the file: "o" starts a part, "g" a surface of it.
        /// Each surface keeps its own copy of the points and normals of its corners.
        /// </summary>
        public static SF_Node Load(string path)
        {
            SF_Node root = new SF_Node(Path.GetFileNameWithoutExtension(path), SF_NodeType.NODE_TYPE_ASSEMBLY);
            List<double> vertices = new List<double>(), normals = new List<double>();
            SF_Node part = null, surface = null;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] tokens = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (tokens.Length == 0)
                {
                    continue;
                }
                string key = tokens[0];
                string name = line.Trim().Substring(key.Length).Trim();
                if (key == "o" || (part == null && (key == "g" || key == "f")))
                {
                    part = new SF_Node(key == "f" ? root.Name : name, SF_NodeType.NODE_TYPE_PART);
                    root.AddChild(part);
                    surface = null;
                }
                if (key == "g" || (surface == null && key == "f"))
                {
                    surface = new SF_Node(key == "g" ? name : part.Name, SF_NodeType.NODE_TYPE_ELEMENT);
                    part.AddChild(surface);
                }
                if (key == "v" || key == "vn")
                {
                    for (int i = 1; i <= 3; i++)
                    {
                        (key == "v" ? vertices : normals).Add(double.Parse(tokens[i], CultureInfo.InvariantCulture));
                    }
                }
                else if (key == "f")
                {
                    // Polygons are split into a fan of triangles.
                    for (int i = 3; i < tokens.Length; i++)
                    {
                        AddCorner(surface, tokens[1], vertices, normals);
                        AddCorner(surface, tokens[i - 1], vertices, normals);
                        AddCorner(surface, tokens[i], vertices, normals);
                    }
                }
            }
            return root;
        }

        /// <summary>
        /// Adds a corner "v", "v/t", "v//n" or "v/t/n"; without n it gets normal index uint.MaxValue.
        /// </summary>
        private static void AddCorner(SF_Node surface, string corner, List<double> vertices, List<double> normals)
        {
            string[] parts = corner.Split('/');
            surface.PointIndices.Add((uint)surface.Points.Count / 3);
            surface.Points.AddRange(vertices.GetRange((int.Parse(parts[0], CultureInfo.InvariantCulture) - 1) * 3, 3));
            if (parts.Length < 3 || parts[2].Length == 0)
            {
                surface.NormalIndices.Add(uint.MaxValue);
                return;
            }
            surface.NormalIndices.Add((uint)surface.Normals.Count / 3);
            surface.Normals.AddRange(normals.GetRange((int.Parse(parts[2], CultureInfo.InvariantCulture) - 1) * 3, 3));
        }
    }
}
