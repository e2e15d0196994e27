/*
 * On Awake, merges the assigned MeshFilters, or else all those found in children, into one
 * SkinnedMeshRenderer on this object. It works in two passes: first it sums the vertex, normal,
 * triangle and UV counts to size the buffers, then it copies each mesh in order with running
 * offsets. Each source object becomes one bone with an identity bind pose, and every vertex is
 * weighted fully to its own bone, so moving a source transform still moves its vertices. The
 * source renderers are disabled so only the combined mesh draws.
 */
using UnityEngine;
using System;

// http://wiki.unity3d.com/index.php?title=MeshSkinner
public class MeshMerger : MonoBehaviour
{
    public MeshFilter[] meshFilters;
    public Material material;

    void Awake()
    {
        // GetComponentsInChildren also returns a MeshFilter on this object itself, which is then
        // merged too.
        if (meshFilters == null || meshFilters.Length == 0)
        {
            System.Object[] t_meshFilters = GetComponentsInChildren(typeof(MeshFilter));
            meshFilters = new MeshFilter[t_meshFilters.Length];
            int i = 0;
            foreach (System.Object obj in t_meshFilters)
            {
                meshFilters[i++] = (MeshFilter)obj;
            }
        }

        // 전체 vertex count를 센다.
        int numVertices = 0;
        int numNormals = 0;
        int numTriangles = 0;
        int numUV = 0;
        foreach (MeshFilter mf in meshFilters)
        {
            numVertices += mf.mesh.vertices.Length;
            numNormals += mf.mesh.normals.Length;
            numTriangles += mf.mesh.triangles.Length;
            numUV += mf.mesh.uv.Length;

            // Without an assigned material, the first filter's renderer material is used for the
            // whole combined mesh.
            if (material == null)
            {
                material = mf.gameObject.renderer.material;
            }
        }

        // 메쉬 버퍼를 생성한다.
        Vector3[] vertices = new Vector3[numVertices];
        Vector3[] normals = new Vector3[numNormals];
        Transform[] bones = new Transform[meshFilters.Length];
        Matrix4x4[] bindPoses = new Matrix4x4[meshFilters.Length];
        BoneWeight[] boneWeights = new BoneWeight[numVertices];
        int[] triangles = new int[numTriangles];
        Vector2[] uvs = new Vector2[numUV];

        // 값을 쓴다.
        int positionIndex = 0;
        int normalIndex = 0;
        int triangleIndex = 0;
        int uvIndex = 0;
        int boneIndex = 0;
        foreach (MeshFilter mf in meshFilters)
        {
            foreach (int index in mf.mesh.triangles)
            {
                // Indices are shifted by the number of vertices already copied, e.g. if the first
                // mesh has 24 vertices, the second mesh's index 0 becomes 24; this must run before
                // the vertex loop advances positionIndex.
                triangles[triangleIndex++] = index + positionIndex;
            }

            bones[boneIndex] = mf.gameObject.transform;

            // I am hard-coding this to be the Identity matrix since my
            // meshes have already been transformed into World Space.
            bindPoses[boneIndex] = Matrix4x4.identity;


            foreach (Vector3 vert in mf.mesh.vertices)
            {
                // A single weight of 1 on boneIndex0 binds each vertex rigidly to its source
                // transform.
                boneWeights[positionIndex].weight0 = 1.0f;
                boneWeights[positionIndex].boneIndex0 = boneIndex;
                vertices[positionIndex++] = vert;
            }

            foreach (Vector3 normal in mf.mesh.normals)
            {
                normals[normalIndex++] = normal;
            }
            foreach (Vector2 uv in mf.mesh.uv)
            {
                uvs[uvIndex++] = uv;
            }

            boneIndex++;
            MeshRenderer renderer = mf.gameObject.GetComponent(typeof(MeshRenderer)) as MeshRenderer;
            if (renderer)
            {
                // Hides the original so the piece is not drawn twice alongside the merged mesh.
                renderer.enabled = false;
            }
        }

        Mesh mesh = new Mesh();
        mesh.name = gameObject.name;

        mesh.vertices = vertices;
        mesh.normals = normals;
        mesh.boneWeights = boneWeights;
        mesh.uv = uvs;
        mesh.triangles = triangles;
        mesh.bindposes = bindPoses;

        MeshRenderer ownRenderer = gameObject.GetComponent(typeof(MeshRenderer)) as MeshRenderer;
        if (ownRenderer)
        {
            // The existing MeshRenderer is removed immediately so that a SkinnedMeshRenderer can
            // be added to the same GameObject.
            DestroyImmediate(ownRenderer);
        }
        SkinnedMeshRenderer skinnedMesh = gameObject.AddComponent(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
        // Keeps the renderer updating while offscreen, so the mesh still follows its bones when
        // they move.
        skinnedMesh.updateWhenOffscreen = true;
        skinnedMesh.sharedMesh = mesh;
        skinnedMesh.bones = bones;
        this.renderer.material = material;
    }
}
