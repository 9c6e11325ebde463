/*
 * Tests the gameplay side: straight road chunks are baked into meshes and rebuilt, a road's map
 * records go through the editor's encoding and back, the shipped XML tables are read through
 * XMLManager, and each level's preload file is loaded. Each test builds its scene objects by hand
 * and reads the results straight from meshes, colliders and the returned data. StraightChunk gives
 * the first two tests their road.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The gameplay part's track, map data, XML config and preload data.
public class GameplayTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts from reset shared state and
    /// its own data path.
    /// </summary>
    public GameplayTests()
    {
        StandIn.Reset();
        // A new random folder under the temp path, so nothing persisted there by an earlier test
        // is seen.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    }

    /// <summary>
    /// Two waypoints with identity rotation, half width 4 and white colour. The second gets
    /// position (0, 0, length), so the chunk runs straight along z and is 8 wide.
    /// </summary>
    private static TrackChunk StraightChunk(float length)
    {
        TrackChunk chunk = new TrackChunk();
        TrackWaypoint start = new TrackWaypoint();
        start.rotation = Quaternion.identity;
        start.halfWidth = 4;
        start.trackColor = new Color32(255, 255, 255, 255);
        TrackWaypoint end = start;
        end.position = new Vector3(0, 0, length);
        chunk.waypoints = new[] { start, end };
        return chunk;
    }

    // A road segment's chunks laid out end to end, each chunk's road mesh built from its waypoints.
    [Fact]
    public void SegmentChunksGetRoadMeshesFromTheirWaypoints()
    {
        // CreateSegment gets a material factory whose one child material is named Default; the
        // River material is added to the same factory later.
        GameObject materials = new GameObject("TrackMaterials");
        materials.AddComponent<TrackMaterialFactory>();
        GameObject defaultMaterial = new GameObject("Default");
        defaultMaterial.transform.SetParent(materials.transform);
        defaultMaterial.AddComponent<TrackMaterial>();

        SegmentSequence road = new SegmentSequence();
        road.chunks = new[] { StraightChunk(20), StraightChunk(20) };
        Transform parent = new GameObject("Road").transform;
        RoadBakingTools.CreateSegment(road, parent);

        // One child per chunk. The second starts at z 20, where the first chunk's 20 units end.
        Assert.Equal(2, parent.childCount);
        Assert.Equal(new Vector3(0, 0, 20), parent.GetChild(1).localPosition);
        Mesh mesh = parent.GetChild(0).Find("Track").GetComponent<MeshFilter>().sharedMesh;
        // 20 units at 8 a point: 4 cross-sections of 4 vertices, 3 strips of 3 quads.
        Assert.Equal(16, mesh.vertexCount);
        // 3 strips of 3 quads, 2 triangles a quad and 3 indices a triangle: 3 * 3 * 2 * 3 = 54.
        Assert.Equal(54, mesh.triangles.Length);
        // The first vertex is the left edge of the start cross-section and the last is the right
        // edge at z 20, each half width 4 from the centre.
        Assert.Equal(new Vector3(-4, 0, 0), mesh.vertices[0]);
        Assert.Equal(new Vector3(4, 0, 20), mesh.vertices[15]);
        // The collider holds the same mesh instance that is drawn, not a copy.
        Assert.Same(mesh, parent.GetChild(0).Find("Track").GetComponent<MeshCollider>().sharedMesh);

        // Chunks built again with other roads, as pooled chunks are: a road with two shoulders a side
        // is rebuilt after a river chunk with one a side, and that river chunk rebuilt as a plain road
        // collides with its new surface.
        TrackMaterial river = new GameObject("River").AddComponent<TrackMaterial>();
        river.transform.SetParent(materials.transform);
        river.type = TrackMaterialType.River;
        RoadShoulderTextureAttribute shoulder = new RoadShoulderTextureAttribute { shoulderWidth = 1 };
        river.leftRoadShoulder = river.rightRoadShoulder = new[] { shoulder };
        TrackMaterial plain = defaultMaterial.GetComponent<TrackMaterial>();
        plain.leftRoadShoulder = plain.rightRoadShoulder = new[] { shoulder, shoulder };
        SegmentSequence roads = new SegmentSequence();
        roads.chunks = new[] { StraightChunk(20), StraightChunk(20) };
        // Both chunks get the same default shoulder generator, so only their material type and
        // waypoint segments differ.
        roads.chunks[0].roadShoulderMeshGenerator = roads.chunks[1].roadShoulderMeshGenerator = new RoadShoulderMeshGeneratorDefult();
        roads.chunks[1].trackType = TrackMaterialType.River;
        foreach (int i in new[] { 0, 1 }) roads.chunks[1].waypoints[i].leftSegment = roads.chunks[1].waypoints[i].rightSegment = new Vector2(1, 0);
        Transform built = new GameObject("Roads").transform;
        RoadBakingTools.CreateSegment(roads, built);
        TrackPointGenerator points = TrackPointGeneratorFactory.GetGenerator(TrackPointGeneratorType.Default);
        TrackChunkBehavior shouldered = built.GetChild(0).GetComponent<TrackChunkBehavior>();
        // Init runs again on a chunk that is already built, with its own chunk data, the default
        // point generator and null.
        shouldered.Init(shouldered.chunk, points, null);
        Assert.NotNull(built.GetChild(0).Find("RoadShoulder/RoadShoulder4").GetComponent<MeshFilter>().sharedMesh);
        // The chunk first built as river is set up again with the plain chunk data of the first
        // road.
        built.GetChild(1).GetComponent<TrackChunkBehavior>().Init(parent.GetChild(0).GetComponent<TrackChunkBehavior>().chunk, points, null);
        Transform track = built.GetChild(1).Find("Track");
        Assert.Same(track.GetComponent<MeshFilter>().sharedMesh, track.GetComponent<MeshCollider>().sharedMesh);
    }

    // A road's map data encoded as the level editor keeps it, and read back.
    [Fact]
    public void MapRecordsComeBackFromTheirEncodedData()
    {
        SegmentSequence road = new SegmentSequence();
        road.useSpline = true;
        road.chunks = new[] { StraightChunk(30) };
        road.chunks[0].waypointModifier = new WaypointModifierCaveLighting { lightsDistance = 5 };
        EnemyControlData enemy = new EnemyControlData { enemyName = "Boss_Bomb1", startLogicType = StartLogicType.距离 };
        enemy.bossAttackRandom = new[] { new BossAttackRandomData { id = 3, probability = 40 } };
        road.obstacles = new[] { new ObstacleGroupData { canUseDriver = false, enemys = new[] { enemy } } };
        BuildInfoData house = new BuildInfoData { buildName = "House", localRotation = new Vector3(0, 90, 0) };
        house.buildCompInfo = new BuildComponentInfoData { speed = 2, animClip = new ObstacleAnimClipData { name = "idle" } };
        road.builds = new[] { new BuildGroupData { buildList = new[] { house } } };

        SegmentGeneratorEditorBehavior editor = new GameObject("Road").AddComponent<SegmentGeneratorEditorBehavior>();
        editor.segmentGenerator = road;
        SegmentGeneratorEditorBehavior loaded = new GameObject("Loaded").AddComponent<SegmentGeneratorEditorBehavior>();
        // The round trip uses two separate behaviours, so everything read back has come through
        // the encoded data alone.
        loaded.LoadEncodedData(editor.SaveEncodedData());

        SegmentSequence back = Assert.IsType<SegmentSequence>(loaded.segmentGenerator);
        Assert.True(back.useSpline);
        Assert.Equal(new Vector3(0, 0, 30), back.chunks[0].waypoints[1].position);
        // Half width is never set in this test; it comes from StraightChunk and must survive the
        // encoding too.
        Assert.Equal(4, back.chunks[0].waypoints[1].halfWidth);
        Assert.Equal(5, Assert.IsType<WaypointModifierCaveLighting>(back.chunks[0].waypointModifier).lightsDistance);
        EnemyControlData backEnemy = back.obstacles[0].enemys.Single();
        Assert.False(back.obstacles[0].canUseDriver);
        Assert.Equal("Boss_Bomb1", backEnemy.enemyName);
        Assert.Equal(StartLogicType.距离, backEnemy.startLogicType);
        Assert.Equal(40, backEnemy.bossAttackRandom.Single().probability);
        // pathConfigDatas was never set and comes back null, not as an empty array.
        Assert.Null(backEnemy.pathConfigDatas);
        BuildInfoData backHouse = back.builds[0].buildList.Single();
        Assert.Equal(new Vector3(0, 90, 0), backHouse.localRotation);
        Assert.Equal("idle", backHouse.buildCompInfo.animClip.name);
    }

    // The XML config the pools are filled from, read from the shipped files.
    [Fact]
    public void XmlManagerReadsTheShippedEnemyAndBulletTables()
    {
        // Drops the cached instance, so the next Instance reads the table files again.
        XMLManager.DestoryInstance();

        EnemyXMLPrefab boss = XMLManager.Instance.GetEnemyXMLPrefab("Enemy", "Boss_Bomb1");
        Assert.Equal(1, boss.count);
        Assert.Equal(1, boss.level);
        // Lookups are keyed by pool name as well: Boss_Bomb1 exists only under Enemy.
        Assert.Null(XMLManager.Instance.GetEnemyXMLPrefab("Bullet", "Boss_Bomb1"));
        Assert.Equal(3, XMLManager.Instance.GetPrefabList().Count);
        PlayerBulletXMLPrefab mech = XMLManager.Instance.GetPlayerBulletData(1009);
        Assert.Equal(new[] { "机甲炮弹" }, mech.bulletList);
        Assert.Equal(new[] { 10 }, mech.count);
        // An id with no entry gives null rather than throwing.
        Assert.Null(XMLManager.Instance.GetPlayerBulletData(999));
    }

    // Each level's preload counts, read as PoolManager.AddEnemy reads them.
    [Fact]
    public void PreloadDataGivesEachLevelsEnemies()
    {
        // LoadFromFile returns the data untyped, so each result is cast.
        ExportMapData level1 = (ExportMapData)DataSerializeManager.LoadFromFile<ExportMapData>("PreloadingData/Level1");
        Assert.Equal(new[] { "EnemyFox_Basic", "Boss_Bomb1", "Boss_Bomb2" }, level1.DataList.Select(d => d.name));
        Assert.All(level1.DataList, d => Assert.Equal("Enemy", d.poolName));
        for (int level = 2; level <= 10; level++)
            Assert.Equal("EnemyFox_Basic", ((ExportMapData)DataSerializeManager.LoadFromFile<ExportMapData>("PreloadingData/Level" + level)).DataList.Single().name);
        // Level 11 has no preload file, and the load gives null.
        Assert.Null(DataSerializeManager.LoadFromFile<ExportMapData>("PreloadingData/Level11"));
    }
}
