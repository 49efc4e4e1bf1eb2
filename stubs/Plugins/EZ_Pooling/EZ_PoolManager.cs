// Stand-in for EZ_Pooling's pool manager: Despawn hands an object back to its pool, which hides it
// (deactivates it) and keeps it for reuse instead of destroying it.
using System.Collections.Generic;
using UnityEngine;

namespace EZ_Pooling
{
	public static class EZ_PoolManager
	{
		static readonly List<Transform> despawned = new List<Transform>();

		/// <summary>Deactivates the object and keeps it in the pool; an object already in the pool stays there once.</summary>
		public static void Despawn(Transform transform)
		{
			if (transform == null) return;
			transform.gameObject.SetActive(false);
			despawned.RemoveAll(t => t == null);
			if (!despawned.Contains(transform)) despawned.Add(transform);
		}
	}
}
