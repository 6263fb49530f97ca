/*
 * Keeps one queue of inactive copies per resource path, parented under a single holder object that
 * is kept across scene loads and left inactive. initObjects adds copies to a path's queue.
 * lendObject hands out the next usable copy, or instantiates a new one when none is left.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>A pool of prefab copies, made ahead and lent out by prefab path.</summary>
public class GameObjectRepository
{
	private static GameObjectRepository instance;
	private readonly Dictionary<string, Queue<GameObject>> pool = new Dictionary<string, Queue<GameObject>>();
	private GameObject holder;

	public static GameObjectRepository getInstance()
	{
		if (instance == null) {
			instance = new GameObjectRepository();
		}
		return instance;
	}

	public void initObjects(string prefabPath, int count)
	{
		if (holder == null) {
			holder = new GameObject("GameObjectRepository");
			Object.DontDestroyOnLoad(holder);
			holder.SetActiveRecursively(false);
		}
		if (!pool.ContainsKey(prefabPath)) pool[prefabPath] = new Queue<GameObject>();
		Object prefab = Resources.Load(prefabPath);
		for (int i = 0; i < count; i++) {
			GameObject copy = (GameObject)Object.Instantiate(prefab);
			copy.transform.parent = holder.transform;
			copy.SetActiveRecursively(false);
			pool[prefabPath].Enqueue(copy);
		}
	}

	public GameObject lendObject(string prefabPath)
	{
		Queue<GameObject> queue;
		GameObject go = null;
		// A dequeued copy that Unity reports destroyed compares equal to null, so the loop
		// discards it and tries the next.
		while (pool.TryGetValue(prefabPath, out queue) && queue.Count > 0 && go == null) {
			go = queue.Dequeue();
		}
		if (go == null) {
			go = (GameObject)Object.Instantiate(Resources.Load(prefabPath));
		}
		go.transform.parent = null;
		go.SetActiveRecursively(true);
		return go;
	}
}
