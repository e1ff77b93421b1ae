using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A fixed set of inactive copies of one prefab under a parent. An instance is free while it is
/// switched off; users switch on what they take and switch it off (or Add it) to give it back.
/// </summary>
public class cObjectPool
{
	private Transform m_Parent;
	private GameObject m_Prefab;
	private List<GameObject> m_Objects = new List<GameObject>();

	public cObjectPool(Transform parent, GameObject prefab, int copies)
	{
		m_Parent = parent;
		m_Prefab = prefab;

		for (int i = 0; i < copies; i++)
		{
			GameObject instance = Object.Instantiate(prefab, parent);
			instance.SetActive(false);
			m_Objects.Add(instance);
		}
	}

	public GameObject GetPrefab()
	{
		return m_Prefab;
	}

	/// <summary>
	/// The first switched-off instance, or null when every copy is in use.
	/// </summary>
	public GameObject GetFree()
	{
		for (int i = 0; i < m_Objects.Count; i++)
		{
			if (m_Objects[i] != null && !m_Objects[i].activeSelf)
			{
				return m_Objects[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Hands an object (back) to the pool, switched off.
	/// </summary>
	public void Add(GameObject obj)
	{
		obj.SetActive(false);

		if (!m_Objects.Contains(obj))
		{
			m_Objects.Add(obj);
		}
	}

	/// <summary>
	/// Takes an object out of the pool's keeping; it is never handed out again until Added.
	/// </summary>
	public void Remove(GameObject obj)
	{
		m_Objects.Remove(obj);
	}

	/// <summary>
	/// Switches every instance off and brings strays back under the pool's parent.
	/// </summary>
	public void Restart()
	{
		for (int i = 0; i < m_Objects.Count; i++)
		{
			if (m_Objects[i] != null)
			{
				m_Objects[i].SetActive(false);
				m_Objects[i].transform.SetParent(m_Parent, false);
			}
		}
	}

	/// <summary>
	/// Depth-first search of root's descendants (root included) for the first named name.
	/// </summary>
	public static Transform FindTransformChild(Transform root, string name)
	{
		if (root.name == name)
		{
			return root;
		}

		for (int i = 0; i < root.childCount; i++)
		{
			Transform found = FindTransformChild(root.GetChild(i), name);
			if (found != null)
			{
				return found;
			}
		}

		return null;
	}

	/// <summary>
	/// Puts obj and all its descendants on the named layer.
	/// </summary>
	public static void SetObjectsLayer(GameObject obj, string layerName)
	{
		int layer = LayerMask.NameToLayer(layerName);
		SetLayer(obj.transform, layer);
	}

	private static void SetLayer(Transform root, int layer)
	{
		root.gameObject.layer = layer;

		for (int i = 0; i < root.childCount; i++)
		{
			SetLayer(root.GetChild(i), layer);
		}
	}
}
