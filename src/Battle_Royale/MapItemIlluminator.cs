using UnityEngine;

namespace Battle_Royale
{
	/// <summary>
	/// Runs a world item's glow animation only while one of its meshes is on screen; an item with no
	/// watched mesh keeps it running.
	/// </summary>
	public class MapItemIlluminator : MonoBehaviour
	{
		private Animation glow;

		private IlluminatorMeshRenderer[] meshes;

		private void Start()
		{
			glow = GetComponent<Animation>();
			meshes = GetComponentsInChildren<IlluminatorMeshRenderer>(true);
		}

		private void Update()
		{
			if (glow == null || meshes.Length == 0)
			{
				return;
			}
			bool visible = false;
			foreach (IlluminatorMeshRenderer mesh in meshes)
			{
				visible |= mesh.isVisible;
			}
			glow.enabled = visible;
		}
	}
}
