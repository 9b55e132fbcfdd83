// A small working replacement of the ProBuilder calls that src/Assets/FaceDetectionDemo.cs makes:
// ProBuilder, Unity's mesh-building add-on, is served by no registry. There is no renderer here to push a mesh to.
using System.Linq;
using UnityEngine;

namespace ProBuilder2.Common
{
    public enum Axis { Up }
    public enum RefreshMask { All }

    public static class pb_Constant
    {
        public static readonly Material DefaultMaterial = new Material();
    }

    public class pb_Face
    {
        public int[] distinctIndices;
        public Material material;
    }

    public class pb_Object : MonoBehaviour
    {
        public pb_Face[] faces { get; internal set; }
        public Vector3[] vertices { get; internal set; }
        public Color[] colors { get; internal set; }

        public void SetFaceMaterial(pb_Face[] faces, Material material)
        {
            foreach (var face in faces)
                face.material = material;
        }

        public void SetFaceColor(pb_Face face, Color color)
        {
            foreach (int i in face.distinctIndices)
                colors[i] = color;
        }

        /// <summary>
        /// These three do nothing in this stub, unlike ProBuilder, which rebuilds the Unity mesh
        /// from the faces and vertices and applies the colours. Here, changes live only in the
        /// arrays.
        /// </summary>
        public void ToMesh() { }
        public void Refresh(RefreshMask mask) { }
        public void RefreshColors() { }
    }
}

namespace ProBuilder2.MeshOperations
{
    using ProBuilder2.Common;

    public static class pb_ShapeGenerator
    {
        // A flat grid centred on its origin, facing up: (widthCuts + 1) by (heightCuts + 1) white quads with four vertices each.
        public static pb_Object PlaneGenerator(float width, float height, int widthCuts, int heightCuts, Axis axis, bool smooth)
        {
            int across = widthCuts + 1, down = heightCuts + 1;
            float w = width / across, h = height / down;
            var faces = new pb_Face[across * down];
            var vertices = new Vector3[faces.Length * 4];
            for (int i = 0; i < faces.Length; i++)
            {
                float x = i % across * w - width / 2, z = i / across * h - height / 2;
                vertices[4 * i] = new Vector3(x, 0, z);
                vertices[4 * i + 1] = new Vector3(x + w, 0, z);
                vertices[4 * i + 2] = new Vector3(x, 0, z + h);
                vertices[4 * i + 3] = new Vector3(x + w, 0, z + h);
                faces[i] = new pb_Face { distinctIndices = new[] { 4 * i, 4 * i + 1, 4 * i + 2, 4 * i + 3 } };
            }
            var plane = new GameObject("Plane").AddComponent<pb_Object>();
            plane.faces = faces;
            plane.vertices = vertices;
            plane.colors = Enumerable.Repeat(Color.white, vertices.Length).ToArray();
            return plane;
        }
    }
}
