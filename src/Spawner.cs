/*
 * Pools GameObjects per prefab, matched by name: listPrefab and queue are parallel lists, so index
 * i of one pairs with index i of the other. InitPrefab preloads inactive copies under a lazily
 * created spawner object. Instantiate dequeues one, unparents, activates and places it, refilling
 * an empty queue first. Destroy deactivates an object and queues it back. Copies keep the prefab's
 * name because every lookup compares names, so a renamed object no longer maps to its pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Spawner : MonoBehaviour
{
  
	private static Spawner instance;
	/// <summary>
	/// Copies made when InitPrefab gets no count and on each refill of an empty queue.
	/// </summary>
	private int preloadMin = 15;
	
	private List<Queue<GameObject>> queue=new List<Queue<GameObject>>();
	private List<GameObject> listPrefab=new List<GameObject>();

	private static Spawner Instance
	{
	  get
	  {
	    // Created on first use, so static calls work without a Spawner placed in the scene; it
	    // survives scene loads.
	    if ( instance == null )
		{
		  GameObject go = new GameObject( "Default Spawner" ); 
		  instance = go.AddComponent(typeof(Spawner)) as Spawner;
		  DontDestroyOnLoad(instance);
		}
	    return instance;
	  }
	}

	public static bool isInitPrefab( GameObject prefab )
	{
		return Instance.isInitPrefab2( prefab );
	}

	public static void InitPrefab( GameObject prefab )
	{
		Instance.initPrefab2( prefab );
	}
	
	public static void InitPrefab( GameObject prefab, int nb )
	{
		Instance.initPrefab2( prefab, nb );
	}
	
	public void initPrefab2(GameObject prefab) {
		initPrefab2(prefab, preloadMin);
	}

	public bool isInitPrefab2(GameObject prefab)
	{
		return listPrefab.Find(delegate(GameObject a){ return a.name==prefab.name; }) != null;
	}
	
	/// <summary>
	/// A name already registered is skipped with a warning and its pool left unchanged; otherwise a
	/// queue and a listPrefab entry are both appended, keeping the lists aligned by index.
	/// </summary>
	public void initPrefab2(GameObject prefab, int nb)
	{
		int i = 0;
		for(i=0; i<listPrefab.Count; i++) {
			if (listPrefab[i].name==prefab.name)
			{
				Debug.LogWarning("Prefab deja initialisé");
				return;
			}
		}
		
		queue.Add(new Queue<GameObject>());
		for(int j=0; j<nb; j++){
			// GameObject.Instantiate is named explicitly because an unqualified Instantiate inside
			// this class binds to the static pooled Instantiate instead of making a new copy.
			GameObject go = (GameObject)GameObject.Instantiate(prefab);
			go.name = prefab.name;
			go.SetActiveRecursively(false);
			go.transform.parent = transform;
			queue[queue.Count-1].Enqueue(go);
		}
		listPrefab.Add(prefab);
	}

	public static void DestroyPrefab( GameObject prefab )
	{
		Instance.destroyPrefab2( prefab );
	}
	
	/// <summary>
	/// Destroys only the copies waiting in the queue; copies currently handed out are not touched.
	/// </summary>
	public void destroyPrefab2(GameObject prefab)
	{
		int i=0;
	  	for(i=0; i<listPrefab.Count; i++)
		{
			if (listPrefab[i].name==prefab.name)
				break;
		}
		if (i>=listPrefab.Count)
		{
			Debug.LogError("Prefab inexistant");
			return;
		}
		// go is typed UnityEngine.Object so Destroy binds to Unity's Object.Destroy rather than
		// this class's Destroy(GameObject), which would re-queue it.
		foreach(UnityEngine.Object go in queue[i])
		{
			Destroy(go);
		}
		listPrefab.RemoveAt(i);
		queue.RemoveAt(i);
	}
	
	public static void DestroyAllPrefab()
	{
		Instance.destroyAllPrefab2();
	}
	
	/// <summary>
	/// Clears both lists together so indices stay paired; handed-out copies are left as they are.
	/// </summary>
	public void destroyAllPrefab2()
	{
	  	foreach(Queue<GameObject> q in queue)
		{
			foreach(UnityEngine.Object go in q){
				Destroy(go);
			}
		}
		queue.Clear();
		listPrefab.Clear();
	}
	
	
	public static GameObject Instantiate( GameObject prefab, Vector3 pos, Quaternion rot  )
	{
		return Instance.instantiate2( prefab, pos, rot );
	}
	
	public static GameObject Instantiate( GameObject prefab, Vector3 pos)
	{
		return Instance.instantiate2( prefab, pos, Quaternion.identity );
	}

	public static GameObject Instantiate( GameObject prefab)
	{
		return Instance.instantiate2( prefab, Vector3.zero, Quaternion.identity );
	}

  	/// <summary>
  	/// Returns null with an error for an unregistered name. An empty queue gets preloadMin new
  	/// copies, so a pool grows in steps of 15 and only DestroyPrefab removes copies.
  	/// </summary>
  	public GameObject instantiate2(GameObject prefab, Vector3 pos, Quaternion rot)
  	{
		int index=0;

		for(index=0; index<listPrefab.Count; index++) {
			if (listPrefab[index].name==prefab.name)
				break;
		}
		
		if (index>=listPrefab.Count)
		{
			Debug.LogError("Prefab inexistant");
			return null;
		}

		if (queue[index].Count==0)
		{
			for(int j=0; j<preloadMin; j++){
				GameObject go = (GameObject)GameObject.Instantiate(prefab);
				go.name = prefab.name;
				go.SetActiveRecursively(false);
				go.transform.parent = transform;
				queue[index].Enqueue(go);
			}
		}
		GameObject obj=queue[index].Dequeue();
		// Detached from the spawner first, so pos and rot act as world values at the scene root.
		obj.transform.parent=null;
		obj.SetActiveRecursively(true);
		obj.transform.position=pos;
		obj.transform.rotation=rot;

		return obj;
  	}
	
	public static void Destroy( GameObject obj)
	{
		Instance.destroy2( obj );
	}
	
	/// <summary>
	/// Matching is by name only, so any object with a pooled prefab's name joins that pool; unknown
	/// names log an error and the object stays active.
	/// </summary>
	public void destroy2( GameObject obj )
	{
		int index=0;
		for(index=0; index<listPrefab.Count; index++) {
			if (listPrefab[index].name==obj.name)
				break;
		}
		
		if (index>=listPrefab.Count)
		{
			Debug.LogError("Prefab inexistant");
			return;
		}
		obj.SetActiveRecursively(false);
		queue[index].Enqueue(obj);
		obj.transform.parent = transform;

	}

}
