/*
 * Delegate type taking MeshGeneratorBuffers, a struct bundling a vertex count, vertex, UV and
 * color arrays, and a MeshGenerator.
 */
using UnityEngine;

namespace Spine.Unity {
    public delegate void MeshGeneratorDelegate (MeshGeneratorBuffers buffers);

    public struct MeshGeneratorBuffers {
        public int vertexCount;
        public Vector3[] vertexBuffer;
        public Vector2[] uvBuffer;
        public Color32[] colorBuffer;
        public MeshGenerator meshGenerator;
    }
}
