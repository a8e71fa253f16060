// Roof-lip colliders, blueprint JSON and test-window cleanup, called directly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BuildingCrafter;
using UnityEngine;
using Xunit;

public class BuildingCrafterTests : IDisposable
{
    public BuildingCrafterTests() => Engine.Reset();
    public void Dispose() => Engine.Reset();

    static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);
    static void Near(Vector3 want, Vector3 got) => Assert.True((want - got).magnitude < 1e-4f, $"want {want} got {got}");

    // Crown x in [-0.05, 0.2], y in [0, 0.3]: boxes 0.25 wide, centred 0.075 off the line toward
    // cross(direction, up), 0.3 tall at 3.5 + 0.15. The plain crown is not read.
    static BuildingStyle Style()
    {
        var s = ScriptableObject.CreateInstance<BuildingStyle>();
        s.FancyCrown = new[] { V(-0.05f, 0, 0), V(0.2f, 0.1f, 0), V(0.1f, 0.3f, 0) };
        s.PlainCrown = new[] { V(-1, 0, 0), V(1, 2, 0) };
        return s;
    }

    // Counterclockwise from above, so 0.2 lies inside and 0.05 outside. At the five convex corners
    // both boxes reach 0.05 past the point, at the concave (2,2) both 0.2. The runs: x -0.05 to
    // 4.05, z -0.05 to 2.05, x 4.05 to 1.8, z 1.8 to 4.05, x 2.05 to -0.05, z 4.05 to -0.05.
    static Vector3[] L(float d) => Array.ConvertAll(new[] { V(0, 0, 0), V(4, 0, 0), V(4, 0, 2), V(2, 0, 2), V(2, 0, 4), V(0, 0, 4), V(0, 0, 0) }, p => p + V(d, 0, d));
    static readonly Vector3[] LBoxes = // centre, size
    {
        V(2, 3.65f, 0.075f), V(4.1f, 0.3f, 0.25f), V(3.925f, 3.65f, 1), V(0.25f, 0.3f, 2.1f),
        V(2.925f, 3.65f, 1.925f), V(2.25f, 0.3f, 0.25f), V(1.925f, 3.65f, 2.925f), V(0.25f, 0.3f, 2.25f),
        V(1, 3.65f, 3.925f), V(2.1f, 0.3f, 0.25f), V(0.075f, 3.65f, 2), V(0.25f, 0.3f, 4.1f),
    };

    [Theory]
    [InlineData(0f)]
    [InlineData(10f)]
    public void LShapedLoopGivesBoxesMeetingAtTheCorners(float d)
    {
        // The L moved by d; offset's horizontal part takes the move back, its y is not used.
        var objs = BCColliders.GeneratColliderGameObjects(new List<Vector3[]> { L(d) }, Style(), false, V(d, 7, d));
        var obj = Assert.Single(objs); // segments parallel or perpendicular share one frame
        Assert.Equal(("Roof Lip Collider", 0f), (obj.name, obj.transform.eulerAngles.y));
        var boxes = obj.GetComponents<BoxCollider>();
        Assert.Equal(6, boxes.Length);
        for (int i = 0; i < 6; i++) { Near(LBoxes[2 * i], boxes[i].center); Near(LBoxes[2 * i + 1], boxes[i].size); }
    }

    [Theory]
    [InlineData(0f)]
    [InlineData(10f)]
    public void EachFrameAngleGetsItsOwnObject(float d)
    {
        // An open diagonal (6,0,0) to (7,0,1): heading 135, frame 45, ends not stretched; moved by d
        // and taken back by the offset in the turned frame too.
        var objs = BCColliders.GeneratColliderGameObjects(new List<Vector3[]> { new[] { V(6 + d, 0, d), V(7 + d, 0, 1 + d) }, L(d) }, Style(), false, V(d, 0, d));
        Assert.Equal(new[] { 6, 1 }, objs.Select(o => o.GetComponents<BoxCollider>().Length)); // by angle
        Assert.Equal(315f, objs[1].transform.eulerAngles.y, 3);
        var box = objs[1].GetComponent<BoxCollider>();
        Near(V(Mathf.Sqrt(2), 0.3f, 0.25f), box.size);
        float s = 0.075f / Mathf.Sqrt(2); // along the left normal (-1, 0, 1)/sqrt 2
        Near(V(6.5f - s, 3.65f, 0.5f + s), objs[1].transform.TransformPoint(box.center));
    }

    [Fact]
    public void BlueprintExportedOverAFileImportsTheSameData()
    {
        var bp = new GameObject("Shop").AddComponent<BuildingBlueprint>();
        bp.transform.position = V(1, 2, 3);
        bp.BuildingStyle = Style();
        bp.BuildingStyle.name = "Brick";
        bp.BlueprintXZCenter = V(2, 0, 2);
        bp.Floors.Add(new FloorBlueprint { RoomBlueprints = { new RoomBlueprint { PerimeterWalls = L(0).ToList() } } });
        bp.Floors.Add(new FloorBlueprint());
        string path = Path.GetTempFileName(); // an existing file, longer than the export
        File.WriteAllText(path, new string('x', 20000));
        try
        {
            BCJsonExporterImporter.ExportJsonFile(bp, path);
            string text = File.ReadAllText(path);
            Assert.Equal(JsonUtility.ToJson(new BuildingBpSerialized(bp), true), text);
            Assert.Contains("\n  \"Name\": \"Shop\",", text.Replace("\r", ""));
            var back = BCJsonExporterImporter.ImportJsonFile(path);
            Assert.Equal(("Shop", "Brick", V(1, 2, 3), V(2, 0, 2), 2), (back.Name, back.StyleName, back.Position, back.BlueprintXZCenter, back.Floors.Count));
            Assert.Equal(L(0), back.Floors[0].RoomBlueprints[0].PerimeterWalls);
            Assert.Equal(text, JsonUtility.ToJson(back, true));
        }
        finally { File.Delete(path); }
    }

    [Fact]
    public void TestWindowsAndTheirMeshesGoAtTheFramesEnd()
    {
        var kept = new GameObject("House").AddComponent<MeshFilter>();
        kept.sharedMesh = new Mesh();
        var mfs = new List<MeshFilter>(); // two windows, each with a mesh and a child with a mesh
        for (int i = 0; i < 4; i++)
        {
            var g = new GameObject("Window part");
            if (i % 2 == 0) g.AddComponent<BCTestWindow>(); else g.transform.SetParent(mfs[i - 1].transform);
            mfs.Add(g.AddComponent<MeshFilter>());
            mfs[i].sharedMesh = new Mesh();
        }
        var parts = mfs.Select(m => (UnityEngine.Object)m.gameObject).Concat(mfs.Select(m => m.sharedMesh)).ToList();

        BCTestWindow.DestroyAllTestWindows();
        Assert.True(mfs.All(m => m.gameObject != null)); // the removal waits for the frame's end
        Engine.Step();
        Assert.All(parts, p => Assert.True(p == null));
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<BCTestWindow>());
        Assert.True(kept.sharedMesh != null);
    }
}
