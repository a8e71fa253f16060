/*
 * Finds every active BCTestWindow and passes the GameObject of each MeshFilter under it to
 * BCGenerator.DestroyAllProceduralMeshes. It then destroys the window's GameObject, a removal
 * Unity defers to the end of the frame.
 */
using BuildingCrafter;
using UnityEngine;

namespace BuildingCrafter
{
	public class BCTestWindow : MonoBehaviour
	{

		public static void DestroyAllTestWindows(bool undo = true)
		{
			BCTestWindow[] bcTestWindows = GameObject.FindObjectsOfType<BCTestWindow>();
			for (int i = 0; i < bcTestWindows.Length; i++)
			{
				MeshFilter[] mfs = bcTestWindows[i].GetComponentsInChildren<MeshFilter>();
				for (int j = 0; j < mfs.Length; j++)
				{
					if (mfs[j] != null)
					{
						BCGenerator.DestroyAllProceduralMeshes(mfs[j].gameObject, false);
					}
				}
				GameObject.Destroy(bcTestWindows[i].gameObject);
			}
		}

	}
}
