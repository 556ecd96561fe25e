using Battle_Royale;
using UnityEngine;

/// <summary>
/// A pooled object: Boot.Spawn takes it from its pool and calls OnSpawn, Despawn gives it back
/// and calls OnDespawn. PreSpawn is how many copies Boot.PreSpawn makes ready. It stands in the
/// global namespace, where the UI scripts outside Battle_Royale find it too.
/// </summary>
public class BaseObj : MonoBehaviour
{
	public virtual int PreSpawn
	{
		get { return 0; }
	}

	internal void Spawned()
	{
		OnSpawn();
	}

	internal void Despawned()
	{
		OnDespawn();
	}

	protected virtual void OnSpawn()
	{
	}

	protected virtual void OnDespawn()
	{
	}

	public void Despawn()
	{
		Boot.Despawn(gameObject);
	}

	public virtual void Activate()
	{
		gameObject.SetActive(true);
	}

	public virtual void Deactivate()
	{
		gameObject.SetActive(false);
	}
}
