using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class CombineBuildMaterial : MonoBehaviour
{
    public bool combinePrefab;

    void Awake()
    {
        if (combinePrefab)
        {
            CombineWithLightMap();
        }
    }

    public void CombineWithLightMap()
    {
        GetChildMaterial();

        MeshFilter[] mfs = transform.GetComponentsInChildren<MeshFilter>();

        Mesh mesh;
        Matrix4x4 parentTran = transform.worldToLocalMatrix;

        Vector3[] vs = null;
        int[] tris = null;
        Vector2[] uvs = null;
        Vector2[] uv2s = null;
        Vector4[] tangents = null;
        int index = 0;
        int lightIndex = -1;
        GameObject go = null;
        Matrix4x4 matrix = Matrix4x4.identity;
        Vector2[] mUv = null;
        Vector2[] mUv2 = null;
        Vector3[] mVertices = null;
        Vector4[] mTangents = null;
        int[] mTriangle = null;
        Vector3 v = Vector3.zero;
        int mCount = 0;
        int length = 0;
        int offsetCount = 0;
        int count = 0;

        for (int i = 0; i < mfs.Length; i++)
        {
            if (mfs[i].gameObject == gameObject)
            {
                continue;
            }

            mesh = mfs[i].sharedMesh;

            if (vs == null)
            {
                vs = new Vector3[mesh.vertices.Length * mfs.Length];
                uvs = new Vector2[mesh.vertices.Length * mfs.Length];
                uv2s = new Vector2[mesh.vertices.Length * mfs.Length];
                tris = new int[mesh.triangles.Length * mfs.Length];
                tangents = new Vector4[mesh.vertices.Length * mfs.Length];
            }

            go = mfs[i].gameObject;

            /*transform from local to world
            * 从局部空间转换到世界空间
            */
            matrix = parentTran * go.transform.localToWorldMatrix;

            /*LightmapParameters
             * 拿到lightMap参数
             */
            if (go.GetComponent<Renderer>().lightmapIndex != -1)
            {
                lightIndex = go.GetComponent<Renderer>().lightmapIndex;
            }
            Vector4 lightmapScaleOffset = go.GetComponent<Renderer>().lightmapScaleOffset;
            Vector2 offset = new Vector2(lightmapScaleOffset.x, lightmapScaleOffset.y);
            Vector2 tiling = new Vector2(lightmapScaleOffset.z, lightmapScaleOffset.w);


            // 取得source mesh mUv, vertices 
            mVertices = mesh.vertices;
            mUv = mesh.uv;
            mUv2 = mesh.uv2;
            mTriangle = mesh.triangles;
            mTangents = mesh.tangents;
            mCount = mesh.vertices.Length;

            // 把每一个mesh的对应数据保存到合并的mesh数组里
            for (int j = 0; j < mCount; j++)
            {
                v = matrix.MultiplyPoint3x4(mVertices[j]);

                vs[offsetCount] = v;
                if (mUv.Length > j)
                    uvs[offsetCount] = mUv[j];

                if (mTangents.Length > j)
                    tangents[offsetCount] = mTangents[j];


                if (mUv2.Length > j)
                {
                    Vector2 newUv;
                    newUv.x = offset.x * mUv2[j].x;
                    newUv.y = offset.y * mUv2[j].y;
                    uv2s[offsetCount] = tiling + newUv;
                }
                offsetCount++;
            }

            //把sourcemesh的三角形参数保存到合并的mesh三角形数组中
            length = 0;
            if (mesh.triangles != null)
            {
                length = mesh.triangles.Length;
            }
            //判断SourceObject是否镜像，把镜像的sourcemesh的三角形顺序变回来
            if (go.transform.localScale.x * go.transform.localScale.y * go.transform.localScale.z < 0)
            {
                for (int j = length - 1; j >= 0; j--)
                {
                    tris[count] = mTriangle[j] + index;
                    count++;
                }
            }
            else
            {
                for (int j = 0; j < length; j++)
                {
                    tris[count] = mTriangle[j] + index;
                    count++;
                }
            }

            index += mVertices.Length;


            DestroyImmediate(mfs[i].GetComponent<Renderer>());
            DestroyImmediate(mfs[i]);
        }

        /*Create A new Mesh
        * 新建了一个新的mesh,把保存的合并数据赋给这个mesh
        */
        Mesh newMesh = new Mesh();
        newMesh.vertices = vs;  //永远都是先赋值顶点，不然会报错
        newMesh.triangles = tris;
        newMesh.tangents = tangents;
        newMesh.uv = uvs;
        newMesh.uv2 = uv2s;
        newMesh.RecalculateNormals();

        GetComponent<MeshFilter>().sharedMesh = newMesh;
        GetComponent<MeshRenderer>().lightmapIndex = lightIndex;
    }

    //extract child MeshRenderer material
    public void GetChildMaterial()
    {
        MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();

        MeshRenderer mr = GetComponent<MeshRenderer>();
        if (meshRenderers.Length > 1)
        {
            mr.material = meshRenderers[1].sharedMaterial;
        }
    }
    //reset child object MeshRenderer material
    public void ResetChildMaterial()
    {
        GameObject first = PoolManager.Instance.Spawn("Build", transform.GetChild(0).name);
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform trans = transform.GetChild(i);
            trans.gameObject.AddComponent<MeshFilter>().mesh = first.GetComponent<MeshFilter>().sharedMesh;
            MeshRenderer mrFirst = first.GetComponent<MeshRenderer>();

            MeshRenderer mrc = trans.gameObject.AddComponent<MeshRenderer>();
            mrc.sharedMaterial = mrFirst.sharedMaterial;
            mrc.lightmapIndex = mrFirst.lightmapIndex;
            mrc.lightmapScaleOffset = mrFirst.lightmapScaleOffset;
        }
        PoolManager.Instance.Despawn(first);

    }
}
