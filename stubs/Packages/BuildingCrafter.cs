// Stands in for the parts of the BuildingCrafter package that its scripts in src/BuildingCrafter
// call: BCMesh.GenerateEmptyGameObject, BCGenerator.DestroyAllProceduralMeshes, BuildingStyle (the
// roof crown profiles, points whose x is the reach out from the wall and y the height),
// BuildingBlueprint (a building's floors and rooms as outlines of points) and BuildingBpSerialized,
// the blueprint's plain form that JsonUtility writes and reads.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BuildingCrafter
{
    public static class BCMesh
    {
        public static GameObject GenerateEmptyGameObject(string undoName, bool registerUndo, bool isStatic)
        {
            return new GameObject("Empty GameObject");
        }
    }

    public static class BCGenerator
    {
        // Destroys the generated meshes held by the MeshFilters on the object and below it.
        public static void DestroyAllProceduralMeshes(GameObject gameObject, bool registerUndo)
        {
            if (gameObject == null) return;
            foreach (var mf in gameObject.GetComponentsInChildren<MeshFilter>())
            {
                var mesh = mf.sharedMesh;
                if (mesh == null) continue;
                mf.sharedMesh = null;
                UnityEngine.Object.Destroy(mesh);
            }
        }
    }

    public class BuildingStyle : ScriptableObject
    {
        public Vector3[] FancyCrown = new Vector3[0];
        public Vector3[] PlainCrown = new Vector3[0];
    }

    [Serializable]
    public class RoomBlueprint
    {
        public List<Vector3> PerimeterWalls = new List<Vector3>();
    }

    [Serializable]
    public class FloorBlueprint
    {
        public List<RoomBlueprint> RoomBlueprints = new List<RoomBlueprint>();
    }

    public class BuildingBlueprint : MonoBehaviour
    {
        public List<FloorBlueprint> Floors = new List<FloorBlueprint>();
        public BuildingStyle BuildingStyle;
        public Vector3 BlueprintXZCenter;
    }

    [Serializable]
    public class BuildingBpSerialized
    {
        public string Name;
        public string StyleName;
        public Vector3 BlueprintXZCenter;
        public Vector3 Position;
        public List<FloorBlueprint> Floors = new List<FloorBlueprint>();

        public BuildingBpSerialized()
        {
        }

        public BuildingBpSerialized(BuildingBlueprint buildingBp)
        {
            Name = buildingBp.name;
            StyleName = buildingBp.BuildingStyle != null ? buildingBp.BuildingStyle.name : null;
            BlueprintXZCenter = buildingBp.BlueprintXZCenter;
            Position = buildingBp.transform.position;
            foreach (var floor in buildingBp.Floors)
            {
                var copy = new FloorBlueprint();
                foreach (var room in floor.RoomBlueprints)
                    copy.RoomBlueprints.Add(new RoomBlueprint { PerimeterWalls = new List<Vector3>(room.PerimeterWalls) });
                Floors.Add(copy);
            }
        }
    }
}
