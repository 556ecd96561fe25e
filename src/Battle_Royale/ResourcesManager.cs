using System.Collections.Generic;
using UnityEngine;

namespace Battle_Royale
{
	/// <summary>The groups of loaded resources that are freed together.</summary>
	public enum ResourceCategory
	{
		WeaponSkinMaterial
	}

	/// <summary>
	/// A cache of resources loaded from Resources, kept by category, so a whole category can be
	/// let go at once (the weapon skin materials when the weapon skin screen closes).
	/// </summary>
	public class ResourcesManager
	{
		private readonly Dictionary<ResourceCategory, Dictionary<string, Object>> loaded = new Dictionary<ResourceCategory, Dictionary<string, Object>>();

		/// <summary>The resource at path, loaded once and kept under category until it is cleared.</summary>
		public T Load<T>(ResourceCategory category, string path) where T : Object
		{
			Dictionary<string, Object> cache;
			if (!loaded.TryGetValue(category, out cache))
			{
				cache = new Dictionary<string, Object>();
				loaded[category] = cache;
			}
			Object asset;
			if (!cache.TryGetValue(path, out asset) || asset == null)
			{
				asset = Resources.Load<T>(path);
				cache[path] = asset;
			}
			return (T)asset;
		}

		/// <summary>Forgets every resource of the category and unloads those nothing else holds.</summary>
		public void ClearCategory(ResourceCategory category)
		{
			Dictionary<string, Object> cache;
			if (!loaded.TryGetValue(category, out cache) || cache.Count == 0)
			{
				return;
			}
			cache.Clear();
			Resources.UnloadUnusedAssets();
		}
	}
}
