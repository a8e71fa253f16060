/*
 * Writes a blueprint as indented JSON through a BuildingBpSerialized wrapper, deleting any
 * existing file at path first. It reads such a file back as that wrapper, not as a blueprint.
 */
using BuildingCrafter;
using UnityEngine;
using System.IO;

namespace BuildingCrafter
{
	public class BCJsonExporterImporter
	{
		public static void ExportJsonFile(BuildingBlueprint buildingBp, string path)
		{
			BuildingBpSerialized serial = new BuildingBpSerialized(buildingBp);
			string json = JsonUtility.ToJson(serial, true);
			if (File.Exists(path))
				File.Delete(path);
			File.WriteAllText(path, json);
		}

		public static BuildingBpSerialized ImportJsonFile(string path)
		{
			string text = File.ReadAllText(path);
			return JsonUtility.FromJson<BuildingBpSerialized>(text);
		}

	}
}
