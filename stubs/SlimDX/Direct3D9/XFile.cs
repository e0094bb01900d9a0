// Stands in for the .x file reading and writing of SlimDX.Direct3D9.Mesh (SlimDX, the managed DirectX
// wrapper, can't be had here): the text .x format ("xof 0303txt"), with frames (FrameTransformMatrix),
// Mesh (vertices, faces as fans), MeshNormals, MeshTextureCoords, MeshVertexColors and MeshMaterialList
// with Material and TextureFilename. All meshes of a file become one mesh, each moved by its frames, and
// their materials follow one another, as Direct3D's loader does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace SlimDX.Direct3D9
{
    // One data object of a .x file: its template, name, data values (numbers and strings in order) and the
    // objects (or references to named objects) nested in it.
    internal class XFileData
    {
        public string Type;
        public string Name;
        public bool IsReference;
        public List<string> Values = new List<string>();
        public List<XFileData> Children = new List<XFileData>();

        private int m_read;

        public float NextFloat()
        {
            return float.Parse(Values[m_read++], NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        public int NextInt()
        {
            return (int)double.Parse(Values[m_read++], NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        public string NextString()
        {
            return Values[m_read++];
        }

        public bool HasNext
        {
            get { return m_read < Values.Count; }
        }

        public XFileData Child(string type)
        {
            foreach (XFileData c in Children)
            {
                if (string.Equals(c.Type, type, StringComparison.OrdinalIgnoreCase))
                {
                    return c;
                }
            }
            return null;
        }

        public Matrix ReadMatrix()
        {
            Matrix m;
            m.M11 = NextFloat();
            m.M12 = NextFloat();
            m.M13 = NextFloat();
            m.M14 = NextFloat();
            m.M21 = NextFloat();
            m.M22 = NextFloat();
            m.M23 = NextFloat();
            m.M24 = NextFloat();
            m.M31 = NextFloat();
            m.M32 = NextFloat();
            m.M33 = NextFloat();
            m.M34 = NextFloat();
            m.M41 = NextFloat();
            m.M42 = NextFloat();
            m.M43 = NextFloat();
            m.M44 = NextFloat();
            return m;
        }
    }

    // Reads the objects of a text .x file.
    internal class XFileReader
    {
        private readonly string m_text;
        private int m_pos;

        private XFileReader(string text)
        {
            m_text = text;
        }

        public static List<XFileData> Read(string fileName)
        {
            byte[] bytes = File.ReadAllBytes(fileName);
            string header = bytes.Length >= 16 ? Encoding.ASCII.GetString(bytes, 0, 16) : "";
            // Binary and compressed .x files throw here, while Direct3D's loader reads them as
            // well as text.
            if (!header.StartsWith("xof ") || header.Substring(8, 4) != "txt ")
            {
                throw new Direct3D9Exception("Only text .x files can be read: " + fileName);
            }
            XFileReader reader = new XFileReader(Encoding.Default.GetString(bytes, 16, bytes.Length - 16));
            List<XFileData> list = new List<XFileData>();
            string token;
            while ((token = reader.Next()) != null)
            {
                if (token == "template")
                {
                    reader.Next();
                    reader.SkipBlock();
                }
                else if (IsName(token))
                {
                    list.Add(reader.ReadObject(token));
                }
            }
            return list;
        }

        private static bool IsName(string token)
        {
            char c = token[0];
            return c != '{' && c != '}' && c != '"' && c != '<' && !IsNumberStart(c);
        }

        private static bool IsNumberStart(char c)
        {
            return char.IsDigit(c) || c == '-' || c == '+' || c == '.';
        }

        // The next token: a name or number, a string (its quotes kept), a brace or a GUID; separators (; ,)
        // and comments are skipped.
        private string Next()
        {
            while (m_pos < m_text.Length)
            {
                char c = m_text[m_pos];
                if (char.IsWhiteSpace(c) || c == ';' || c == ',')
                {
                    m_pos++;
                }
                else if (c == '#' || (c == '/' && m_pos + 1 < m_text.Length && m_text[m_pos + 1] == '/'))
                {
                    while (m_pos < m_text.Length && m_text[m_pos] != '\n')
                    {
                        m_pos++;
                    }
                }
                else
                {
                    break;
                }
            }
            if (m_pos >= m_text.Length)
            {
                return null;
            }
            int start = m_pos;
            char first = m_text[m_pos];
            if (first == '{' || first == '}')
            {
                m_pos++;
            }
            else if (first == '"')
            {
                m_pos = m_text.IndexOf('"', m_pos + 1);
                m_pos = m_pos < 0 ? m_text.Length : m_pos + 1;
            }
            else if (first == '<')
            {
                m_pos = m_text.IndexOf('>', m_pos + 1);
                m_pos = m_pos < 0 ? m_text.Length : m_pos + 1;
            }
            else
            {
                while (m_pos < m_text.Length)
                {
                    char c = m_text[m_pos];
                    if (char.IsWhiteSpace(c) || c == ';' || c == ',' || c == '{' || c == '}' || c == '"' || c == '#')
                    {
                        break;
                    }
                    m_pos++;
                }
            }
            return m_text.Substring(start, m_pos - start);
        }

        private void SkipBlock()
        {
            int depth = 0;
            string token;
            while ((token = Next()) != null)
            {
                if (token == "{")
                {
                    depth++;
                }
                else if (token == "}" && --depth <= 0)
                {
                    return;
                }
            }
        }

        // After the template name: [name] { body }.
        private XFileData ReadObject(string type)
        {
            XFileData data = new XFileData();
            data.Type = type;
            string token = Next();
            if (token != null && token != "{")
            {
                data.Name = token;
                token = Next();
            }
            while ((token = Next()) != null && token != "}")
            {
                if (token == "{")
                {
                    XFileData reference = new XFileData();
                    reference.IsReference = true;
                    while ((token = Next()) != null && token != "}")
                    {
                        // A reference given by GUID alone keeps no name in this stub and so finds
                        // no object, while Direct3D resolves it by the GUID.
                        if (token[0] != '<' && reference.Name == null)
                        {
                            reference.Name = token;
                        }
                    }
                    data.Children.Add(reference);
                }
                else if (token[0] == '"')
                {
                    data.Values.Add(token.Length >= 2 ? token.Substring(1, token.Length - 2) : "");
                }
                else if (token[0] == '<')
                {
                }
                else if (IsName(token))
                {
                    data.Children.Add(ReadObject(token));
                }
                else
                {
                    data.Values.Add(token);
                }
            }
            return data;
        }
    }

    public partial class Mesh
    {
        // One Mesh object of the file, as triangles over its own vertices.
        private class XMeshPart
        {
            public List<Vector3> Positions = new List<Vector3>();
            public List<Vector3> Normals = new List<Vector3>();
            public List<Vector2> TexCoords = new List<Vector2>();
            public List<int> Colors = new List<int>();
            public List<int> Source = new List<int>();
            public List<int> Indices = new List<int>();
            public List<int> FaceMaterial = new List<int>();
            public List<ExtendedMaterial> Materials = new List<ExtendedMaterial>();
            public bool HasNormals;
            public bool HasTexCoords;
            public bool HasColors;
        }

        public static Mesh FromFile(Device device, string fileName, MeshFlags flags)
        {
            List<XFileData> objects = XFileReader.Read(fileName);
            Dictionary<string, XFileData> named = new Dictionary<string, XFileData>();
            foreach (XFileData o in objects)
            {
                if (o.Name != null && !named.ContainsKey(o.Name))
                {
                    named.Add(o.Name, o);
                }
            }
            List<XMeshPart> parts = new List<XMeshPart>();
            foreach (XFileData o in objects)
            {
                CollectMeshes(o, Matrix.Identity, named, parts, true);
            }
            return BuildMesh(device, flags, parts);
        }

        private static void CollectMeshes(XFileData obj, Matrix world, Dictionary<string, XFileData> named, List<XMeshPart> parts, bool topLevel)
        {
            if (obj.IsReference)
            {
                XFileData target;
                if (obj.Name != null && named.TryGetValue(obj.Name, out target) && target.Type == "Mesh")
                {
                    parts.Add(ReadMeshPart(target, world, named));
                }
                return;
            }
            if (obj.Type == "Frame")
            {
                XFileData transform = obj.Child("FrameTransformMatrix");
                Matrix local = transform != null ? transform.ReadMatrix() : Matrix.Identity;
                Matrix frameWorld = local * world;
                foreach (XFileData child in obj.Children)
                {
                    CollectMeshes(child, frameWorld, named, parts, false);
                }
            }
            else if (obj.Type == "Mesh")
            {
                parts.Add(ReadMeshPart(obj, world, named));
            }
        }

        // Reads a Mesh object; a position is split into more vertices where its faces give it different normals.
        private static XMeshPart ReadMeshPart(XFileData mesh, Matrix world, Dictionary<string, XFileData> named)
        {
            XMeshPart part = new XMeshPart();
            int vertexCount = mesh.NextInt();
            List<Vector3> positions = new List<Vector3>(vertexCount);
            for (int i = 0; i < vertexCount; i++)
            {
                positions.Add(new Vector3(mesh.NextFloat(), mesh.NextFloat(), mesh.NextFloat()));
            }
            int faceCount = mesh.NextInt();
            List<int[]> faces = new List<int[]>(faceCount);
            for (int f = 0; f < faceCount; f++)
            {
                int[] face = new int[mesh.NextInt()];
                for (int k = 0; k < face.Length; k++)
                {
                    face[k] = mesh.NextInt();
                }
                faces.Add(face);
            }

            List<Vector3> normals = null;
            List<int[]> normalFaces = null;
            XFileData meshNormals = mesh.Child("MeshNormals");
            if (meshNormals != null)
            {
                int n = meshNormals.NextInt();
                normals = new List<Vector3>(n);
                for (int i = 0; i < n; i++)
                {
                    normals.Add(new Vector3(meshNormals.NextFloat(), meshNormals.NextFloat(), meshNormals.NextFloat()));
                }
                int nf = meshNormals.NextInt();
                normalFaces = new List<int[]>(nf);
                for (int f = 0; f < nf; f++)
                {
                    int[] face = new int[meshNormals.NextInt()];
                    for (int k = 0; k < face.Length; k++)
                    {
                        face[k] = meshNormals.NextInt();
                    }
                    normalFaces.Add(face);
                }
                part.HasNormals = true;
            }

            Vector2[] texCoords = new Vector2[vertexCount];
            XFileData meshTex = mesh.Child("MeshTextureCoords");
            if (meshTex != null)
            {
                int n = meshTex.NextInt();
                for (int i = 0; i < n; i++)
                {
                    Vector2 uv = new Vector2(meshTex.NextFloat(), meshTex.NextFloat());
                    if (i < vertexCount)
                    {
                        texCoords[i] = uv;
                    }
                }
                part.HasTexCoords = true;
            }

            int[] colors = new int[vertexCount];
            XFileData meshColors = mesh.Child("MeshVertexColors");
            if (meshColors != null)
            {
                int n = meshColors.NextInt();
                for (int i = 0; i < n; i++)
                {
                    int index = meshColors.NextInt();
                    Color4 c = new Color4(0f, meshColors.NextFloat(), meshColors.NextFloat(), meshColors.NextFloat());
                    c.Alpha = meshColors.NextFloat();
                    if (index >= 0 && index < vertexCount)
                    {
                        colors[index] = c.ToArgb();
                    }
                }
                part.HasColors = true;
            }

            // The vertex for (position, normal): the first normal a position meets keeps its index.
            int[] firstNormal = new int[vertexCount];
            for (int i = 0; i < vertexCount; i++)
            {
                firstNormal[i] = -1;
            }
            Dictionary<long, int> split = new Dictionary<long, int>();
            List<int> source = new List<int>();
            List<int> sourceNormal = new List<int>();
            for (int i = 0; i < vertexCount; i++)
            {
                source.Add(i);
                sourceNormal.Add(-1);
            }
            Func<int, int, int> vertexOf = (p, n) =>
            {
                if (n < 0 || firstNormal[p] == n)
                {
                    return p;
                }
                if (firstNormal[p] < 0)
                {
                    firstNormal[p] = n;
                    sourceNormal[p] = n;
                    return p;
                }
                long key = ((long)p << 32) | (uint)n;
                int v;
                if (!split.TryGetValue(key, out v))
                {
                    v = source.Count;
                    source.Add(p);
                    sourceNormal.Add(n);
                    split.Add(key, v);
                }
                return v;
            };

            for (int f = 0; f < faces.Count; f++)
            {
                int[] face = faces[f];
                int[] nface = normalFaces != null && f < normalFaces.Count ? normalFaces[f] : null;
                for (int k = 1; k + 1 < face.Length; k++)
                {
                    int[] corners = { 0, k, k + 1 };
                    foreach (int c in corners)
                    {
                        int n = nface != null && c < nface.Length ? nface[c] : -1;
                        part.Indices.Add(vertexOf(face[c], n));
                    }
                    part.FaceMaterial.Add(f);
                }
            }

            for (int v = 0; v < source.Count; v++)
            {
                int p = source[v];
                part.Source.Add(p);
                part.Positions.Add(Vector3.TransformCoordinate(positions[p], world));
                Vector3 normal = sourceNormal[v] >= 0 && sourceNormal[v] < normals.Count ? normals[sourceNormal[v]] : Vector3.Zero;
                part.Normals.Add(Vector3.Normalize(Vector3.TransformNormal(normal, world)));
                part.TexCoords.Add(texCoords[p]);
                part.Colors.Add(colors[p]);
            }

            // Materials: an index per face (the last one repeats when there are fewer), then the materials.
            XFileData list = mesh.Child("MeshMaterialList");
            int[] faceMaterial = new int[faces.Count];
            if (list != null)
            {
                int materialCount = list.NextInt();
                int indexCount = list.NextInt();
                int[] indexes = new int[indexCount];
                for (int i = 0; i < indexCount; i++)
                {
                    indexes[i] = list.NextInt();
                }
                for (int f = 0; f < faces.Count; f++)
                {
                    faceMaterial[f] = indexCount == 0 ? 0 : indexes[Math.Min(f, indexCount - 1)];
                }
                foreach (XFileData child in list.Children)
                {
                    XFileData m = child;
                    if (child.IsReference)
                    {
                        named.TryGetValue(child.Name ?? "", out m);
                    }
                    if (m != null && m.Type == "Material")
                    {
                        part.Materials.Add(ReadMaterial(m));
                    }
                }
            }
            for (int t = 0; t < part.FaceMaterial.Count; t++)
            {
                part.FaceMaterial[t] = faceMaterial[part.FaceMaterial[t]];
            }
            return part;
        }

        private static ExtendedMaterial ReadMaterial(XFileData m)
        {
            ExtendedMaterial em = new ExtendedMaterial();
            float r = m.NextFloat(), g = m.NextFloat(), b = m.NextFloat(), a = m.NextFloat();
            em.MaterialD3D.Diffuse = new Color4(a, r, g, b);
            em.MaterialD3D.Power = m.NextFloat();
            em.MaterialD3D.Specular = new Color4(1f, m.NextFloat(), m.NextFloat(), m.NextFloat());
            em.MaterialD3D.Emissive = new Color4(1f, m.NextFloat(), m.NextFloat(), m.NextFloat());
            XFileData tex = m.Child("TextureFilename");
            if (tex != null && tex.HasNext)
            {
                em.TextureFileName = tex.NextString();
            }
            return em;
        }

        private static Mesh BuildMesh(Device device, MeshFlags flags, List<XMeshPart> parts)
        {
            int vertexCount = 0;
            int faceCount = 0;
            bool anyMaterial = false;
            VertexFormat fvf = VertexFormat.Position;
            foreach (XMeshPart p in parts)
            {
                vertexCount += p.Positions.Count;
                faceCount += p.Indices.Count / 3;
                anyMaterial |= p.Materials.Count > 0;
                if (p.HasNormals)
                {
                    fvf |= VertexFormat.Normal;
                }
                if (p.HasColors)
                {
                    fvf |= VertexFormat.Diffuse;
                }
                if (p.HasTexCoords)
                {
                    fvf |= VertexFormat.Texture1;
                }
            }
            if (vertexCount > ushort.MaxValue)
            {
                flags |= MeshFlags.Use32Bit;
            }
            Mesh mesh = new Mesh(device, faceCount, vertexCount, flags, fvf);
            VertexLayout layout = new VertexLayout(fvf);
            byte[] vb = mesh.VertexBuffer.Data;
            List<ExtendedMaterial> materials = new List<ExtendedMaterial>();
            int vbase = 0;
            int fbase = 0;
            foreach (XMeshPart p in parts)
            {
                // A mesh without materials in a file that has some gets a white one.
                if (anyMaterial && p.Materials.Count == 0)
                {
                    ExtendedMaterial white = new ExtendedMaterial();
                    white.MaterialD3D.Diffuse = new Color4(1f, 1f, 1f, 1f);
                    p.Materials.Add(white);
                }
                for (int v = 0; v < p.Positions.Count; v++)
                {
                    int at = (vbase + v) * layout.Stride;
                    PutVector3(vb, at + layout.Position, p.Positions[v]);
                    if (layout.Normal >= 0)
                    {
                        PutVector3(vb, at + layout.Normal, p.Normals[v]);
                    }
                    if (layout.Diffuse >= 0)
                    {
                        Array.Copy(BitConverter.GetBytes(p.Colors[v]), 0, vb, at + layout.Diffuse, 4);
                    }
                    if (layout.Texture >= 0)
                    {
                        Array.Copy(BitConverter.GetBytes(p.TexCoords[v].X), 0, vb, at + layout.Texture, 4);
                        Array.Copy(BitConverter.GetBytes(p.TexCoords[v].Y), 0, vb, at + layout.Texture + 4, 4);
                    }
                }
                for (int i = 0; i < p.Indices.Count; i++)
                {
                    mesh.SetIndex(fbase * 3 + i, vbase + p.Indices[i]);
                }
                for (int t = 0; t < p.FaceMaterial.Count; t++)
                {
                    mesh.SetAttribute(fbase + t, materials.Count + p.FaceMaterial[t]);
                }
                materials.AddRange(p.Materials);
                vbase += p.Positions.Count;
                fbase += p.Indices.Count / 3;
            }
            mesh.m_materials = materials.ToArray();
            return mesh;
        }

        private static void PutVector3(byte[] data, int at, Vector3 v)
        {
            Array.Copy(BitConverter.GetBytes(v.X), 0, data, at, 4);
            Array.Copy(BitConverter.GetBytes(v.Y), 0, data, at + 4, 4);
            Array.Copy(BitConverter.GetBytes(v.Z), 0, data, at + 8, 4);
        }

        private static Vector3 GetVector3(byte[] data, int at)
        {
            return new Vector3(BitConverter.ToSingle(data, at), BitConverter.ToSingle(data, at + 4), BitConverter.ToSingle(data, at + 8));
        }

        private static string F(float value)
        {
            return value.ToString("0.000000", CultureInfo.InvariantCulture);
        }

        // Writes the mesh as one Mesh object of a text .x file (only the text format is written).
        public static Result ToXFile(Mesh mesh, string fileName, XFileFormat format)
        {
            // Binary and compressed output throw in this stub, while Direct3D writes those formats
            // too.
            if (format != XFileFormat.Text)
            {
                throw new NotSupportedException("Only text .x files can be written.");
            }
            VertexLayout layout = new VertexLayout(mesh.VertexFormat);
            byte[] vb = mesh.VertexBuffer.Data;
            int vc = mesh.VertexCount;
            int fc = mesh.FaceCount;
            StringBuilder sb = new StringBuilder();
            sb.Append("xof 0303txt 0032\r\n\r\n");
            sb.Append("Mesh {\r\n");
            sb.Append(" " + vc + ";\r\n");
            for (int v = 0; v < vc; v++)
            {
                Vector3 p = layout.Position >= 0 ? GetVector3(vb, v * layout.Stride + layout.Position) : Vector3.Zero;
                sb.Append(" " + F(p.X) + ";" + F(p.Y) + ";" + F(p.Z) + ";" + (v + 1 < vc ? "," : ";") + "\r\n");
            }
            AppendFaces(sb, mesh, " ");
            if (layout.Normal >= 0)
            {
                sb.Append("\r\n MeshNormals {\r\n");
                sb.Append("  " + vc + ";\r\n");
                for (int v = 0; v < vc; v++)
                {
                    Vector3 n = GetVector3(vb, v * layout.Stride + layout.Normal);
                    sb.Append("  " + F(n.X) + ";" + F(n.Y) + ";" + F(n.Z) + ";" + (v + 1 < vc ? "," : ";") + "\r\n");
                }
                AppendFaces(sb, mesh, "  ");
                sb.Append(" }\r\n");
            }
            if (layout.Texture >= 0)
            {
                sb.Append("\r\n MeshTextureCoords {\r\n");
                sb.Append("  " + vc + ";\r\n");
                for (int v = 0; v < vc; v++)
                {
                    int at = v * layout.Stride + layout.Texture;
                    sb.Append("  " + F(BitConverter.ToSingle(vb, at)) + ";" + F(BitConverter.ToSingle(vb, at + 4)) + ";" + (v + 1 < vc ? "," : ";") + "\r\n");
                }
                sb.Append(" }\r\n");
            }
            if (layout.Diffuse >= 0)
            {
                sb.Append("\r\n MeshVertexColors {\r\n");
                sb.Append("  " + vc + ";\r\n");
                for (int v = 0; v < vc; v++)
                {
                    Color4 c = new Color4(BitConverter.ToInt32(vb, v * layout.Stride + layout.Diffuse));
                    sb.Append("  " + v + ";" + F(c.Red) + ";" + F(c.Green) + ";" + F(c.Blue) + ";" + F(c.Alpha) + ";" + (v + 1 < vc ? "," : ";") + "\r\n");
                }
                sb.Append(" }\r\n");
            }
            ExtendedMaterial[] materials = mesh.m_materials;
            if (materials.Length > 0)
            {
                sb.Append("\r\n MeshMaterialList {\r\n");
                sb.Append("  " + materials.Length + ";\r\n");
                sb.Append("  " + fc + ";\r\n");
                for (int f = 0; f < fc; f++)
                {
                    sb.Append("  " + mesh.GetAttribute(f) + (f + 1 < fc ? "," : ";") + "\r\n");
                }
                foreach (ExtendedMaterial em in materials)
                {
                    Material m = em.MaterialD3D;
                    sb.Append("\r\n  Material {\r\n");
                    sb.Append("   " + F(m.Diffuse.Red) + ";" + F(m.Diffuse.Green) + ";" + F(m.Diffuse.Blue) + ";" + F(m.Diffuse.Alpha) + ";;\r\n");
                    sb.Append("   " + F(m.Power) + ";\r\n");
                    sb.Append("   " + F(m.Specular.Red) + ";" + F(m.Specular.Green) + ";" + F(m.Specular.Blue) + ";;\r\n");
                    sb.Append("   " + F(m.Emissive.Red) + ";" + F(m.Emissive.Green) + ";" + F(m.Emissive.Blue) + ";;\r\n");
                    if (!string.IsNullOrEmpty(em.TextureFileName))
                    {
                        sb.Append("\r\n   TextureFilename {\r\n");
                        sb.Append("    \"" + em.TextureFileName + "\";\r\n");
                        sb.Append("   }\r\n");
                    }
                    sb.Append("  }\r\n");
                }
                sb.Append(" }\r\n");
            }
            sb.Append("}\r\n");
            File.WriteAllBytes(fileName, Encoding.Default.GetBytes(sb.ToString()));
            return new Result(0);
        }

        private static void AppendFaces(StringBuilder sb, Mesh mesh, string indent)
        {
            int fc = mesh.FaceCount;
            sb.Append(indent + fc + ";\r\n");
            for (int f = 0; f < fc; f++)
            {
                sb.Append(indent + "3;" + mesh.GetIndex(f * 3) + "," + mesh.GetIndex(f * 3 + 1) + "," + mesh.GetIndex(f * 3 + 2) + ";" + (f + 1 < fc ? "," : ";") + "\r\n");
            }
        }
    }
}
