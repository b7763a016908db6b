using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton pool: hands out inactive pooled objects and makes new ones from the prefab when none is free.
/// </summary>
[DisallowMultipleComponent]
public class PoolController : MonoBehaviour
{
	#region [Singleton]
	public static PoolController Instance;
	#endregion

	#region [Enum]
	public enum PoolType
	{
		Ball
	}
	#endregion

	#region [Serialize Fields]
	[SerializeField]
	private GameObject _ballPrefab;
	#endregion

	#region [Member Variables]
	private List<GameObject> _ballPool = new List<GameObject>();
	#endregion

	#region [Awake / Start / Update]

	// Use this for early initalization.
	private void Awake()
	{
		// Set Singleton.
		if(Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(this);
		}
		else if(this != Instance)
		{
			Destroy(gameObject);
			return;
		}
	}
	#endregion

	#region [Methods]
	/// <summary>
	/// A free object is an inactive one; the caller activates it.
	/// </summary>
	public GameObject GetPooledObject(PoolType poolType)
	{
		foreach(GameObject pooledObject in _ballPool)
		{
			if(!pooledObject.activeSelf)
			{
				return pooledObject;
			}
		}

		GameObject newObject = Instantiate(_ballPrefab, transform.position, Quaternion.identity);
		newObject.transform.SetParent(transform);
		newObject.SetActive(false);
		_ballPool.Add(newObject);
		return newObject;
	}

	public void ReturnPooledObject(PoolType poolType, GameObject pooledObject)
	{
		pooledObject.SetActive(false);
	}

	public void ReturnAllPooledObjects()
	{
		foreach(GameObject pooledObject in _ballPool)
		{
			ReturnPooledObject(PoolType.Ball, pooledObject);
		}
	}
	#endregion
}
