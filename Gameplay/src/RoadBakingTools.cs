/*
 * Editor tool on a road root object that turns the segment being edited into model objects and
 * back. CreateRoadModel saves the edits, rebuilds the segment generator from proxies, replaces the
 * "model" child with fresh per-chunk objects, hides the chunk editors and asks one build group to
 * deserialize its builds. SaveRoadModel shows the chunks again, saves and then removes the
 * proxies. CreateSegment walks the chunks in order, placing each model where the previous chunk
 * ends.
 */
using UnityEngine;

public class RoadBakingTools : MonoBehaviour {
    /// <summary>
    /// Index into the sorted proxies under the "Builds" child; it must be below their count, or the
    /// array access in CreateRoadModel throws.
    /// </summary>
    public int buildId;
    public void CreateRoadModel()
    {
        SegmentGeneratorEditorBehavior editor = GetComponentInChildren<SegmentGeneratorEditorBehavior>();

        //先将编辑的信息存储起来
        editor.SaveProxyGameObjects(true);

        //然后根据proxy构建SegmentGenerator
        editor.CreateProxyGameObjects();

        // Any earlier model is destroyed at once, so the new "model" child never sits beside a
        // stale one with the same name.
        Transform model = editor.transform.Find("model");
        if (model)
        {
            DestroyImmediate(model.gameObject);
        }
        model = new GameObject("model").transform;
        model.parent = editor.transform;
        model.localPosition = Vector3.zero;
        model.localRotation = Quaternion.identity;
        model.localScale = Vector3.one;
        CreateSegment(editor.segmentGenerator, model);

        //隐藏轨道编辑对象
        editor.transform.Find("Chunks").gameObject.SetActive(false);

        //根据builds的信息实例化build对象
        DataSerializableProxyBehavior[] builds = transform.Find("Builds").GetComponent<DataSerializableArrayBehavior>().GetSortedProxies();
        // Only the group at buildId is instantiated; the message name must match the receiving
        // method's name exactly, spelling included.
        builds[buildId].GetComponent("BuildGroup").SendMessage("DeserializeBulids");
    }

    public void SaveRoadModel()
    {
        SegmentGeneratorEditorBehavior editor = GetComponentInChildren<SegmentGeneratorEditorBehavior>();
        editor.transform.Find("Chunks").gameObject.SetActive(true);

        //存储编辑信息
        editor.SaveProxyGameObjects(true);

        editor.RemoveProxyGameObjects();
    }

    //获取Build组的数量
    public int GetBuildGroupCount()
    {
        // This looks on this object only, unlike GetComponentInChildren above; the count is
        // nonzero only for a SegmentSequence whose builds array is not null.
        SegmentGeneratorEditorBehavior editor = transform.GetComponent<SegmentGeneratorEditorBehavior>();

        if (editor.segmentGenerator is SegmentSequence)
        {
            SegmentSequence seg = editor.segmentGenerator as SegmentSequence;
            if (seg.builds != null)
                return seg.builds.Length;
        }

        return 0;
    }

    //根据Segment返回道路模型
    public static void CreateSegment(Segment segment,Transform parent)
    {

        segment.Init(0);

        int id = 0;
        TrackChunk lastChunk = null;
        Vector3 pos = Vector3.zero;
        Quaternion rot = Quaternion.identity;
        while (segment.HasNextChunk())
        {
            TrackChunk chunk = segment.GetNextChunk();
            if (chunk == null)
            {
                Debug.LogError("Segment generator returned a null chunk!!");
                return;
            }

            // A chunk needs at least two waypoints to form a track; returning here keeps the
            // models already built for earlier chunks.
            if (chunk.waypoints.Length < 2)
            {
                Debug.LogError("Chunk waypoints length < 2");
                return;
            }

            // Each chunk is initialized with the interpolation resolution of its own track type's
            // material before its waypoints are used.
            chunk.Init(TrackMaterialFactory.Instance.GetMaterial(chunk.trackType).WAYPOINT_INTERPOLATION_RESOLUTION);
            chunk.segment = segment;

            // The first chunk sits at the parent's origin. For each later chunk, the previous
            // chunk's last waypoint is transformed by the running pos and rot, and its position
            // and forward become the next start; LookRotation with world up drops any roll.
            if (lastChunk != null)
            {
                TrackWaypoint last = lastChunk.LastWaypoint();

                last.Transform(pos, rot);

                pos = last.position;
                rot = Quaternion.LookRotation(last.forward, Vector3.up);
            }


            // Pre-increment names the objects model1, model2 and so on, in chunk order.
            Transform generatedModelGameObject = CreateModelObject(parent, ++id, pos, rot);

            TrackChunkBehavior script = generatedModelGameObject.gameObject.AddComponent<TrackChunkBehavior>();
            // Mesh building for the chunk is handed to a TrackChunkBehavior on the new object,
            // using the default track point generator.
            script.Init(chunk, TrackPointGeneratorFactory.GetGenerator(TrackPointGeneratorType.Default),null,generatedModelGameObject.gameObject);

            lastChunk = chunk;
        }
    }

    private static Transform CreateModelObject(Transform parent, int id, Vector3 position, Quaternion rotation)
    {
        Transform generatedModelGameObject = new GameObject("model" + id).transform;
        generatedModelGameObject.parent = parent;
        generatedModelGameObject.localPosition = position;
        generatedModelGameObject.localRotation = rotation;
        generatedModelGameObject.localScale = Vector3.one;

        return generatedModelGameObject;
    }

}
