/*
 * Pools GameObjects per prefab so objects are reused rather than created and destroyed. Pools are
 * matched by prefab name: listPrefab and queue are parallel lists, and the prefab at index i owns
 * queue[i]. A prefab must pass through InitPrefab before Instantiate or Destroy. Instantiate grows
 * an empty pool by preloadMin objects, and Destroy deactivates the object and puts it back in its
 * pool. The singleton is created on first access and survives scene loads.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class Spawner : MonoBehaviour
{
    private static Spawner instance;
    /// <summary>
    /// Pool size used when InitPrefab gets no count, and the batch size for each refill.
    /// </summary>
    int preloadMin = 15;

    /// <summary>
    /// queue[i] belongs to listPrefab[i]; both are added to and removed from together to keep the
    /// indices matched.
    /// </summary>
    List<Queue<GameObject>> queue = new List<Queue<GameObject>>();
    List<GameObject> listPrefab = new List<GameObject>();

    static Spawner Instance
    {
        get
        {
            // Any first static call creates a Default Spawner object that holds the pools.
            if (instance == null)
            {
                GameObject spawnerGame = new GameObject("Default Spawner");
                instance = (Spawner)spawnerGame.AddComponent(typeof(Spawner));
                DontDestroyOnLoad(instance);
            }
            return instance;
        }
    }

    public static bool isInitPrefab(GameObject prefab)
    {
        return Instance.isInitPrefab2(prefab);
    }

    public static void InitPrefab(GameObject prefab)
    {
        Instance.initPrefab2(prefab);
    }

    public static void InitPrefab(GameObject prefab,int nb)
    {
        Instance.initPrefab2(prefab,nb);
    }
    
    public void initPrefab2(GameObject prefab)
    {
        initPrefab2(prefab, preloadMin);
    }
    
    public bool isInitPrefab2(GameObject prefab)
    {
        // Matches by name only, so two different prefabs with the same name share one pool.
        return listPrefab.Find((GameObject a)=>{return a.name == prefab.name;})!=null;
    }

    public void initPrefab2(GameObject prefab,int nb) {
        // A second init under the same name only warns: InitPrefab(p, 5) followed by InitPrefab(p,
        // 20) leaves 5 objects.
        for (int i = 0; i < listPrefab.Count; i++)
        {
            if (listPrefab[i].name == prefab.name)
            {
                Debug.LogWarning("Prefab deja initialisé");
                return;
            }
        }

        // The new queue is appended here and the prefab at the end, so both sit at the same index.
        queue.Add(new Queue<GameObject>());
            
        for (int i = 0; i < nb; i++)
        {
            GameObject tmpInstance = (GameObject)GameObject.Instantiate(prefab);
            // Clones take the prefab's exact name instead of Unity's Clone suffix, so destroy2 can
            // find the pool from obj.name.
            tmpInstance.name = prefab.name;
            tmpInstance.SetActive(false);
            tmpInstance.transform.parent = this.transform;

            queue[queue.Count - 1].Enqueue(tmpInstance);
        }

        listPrefab.Add(prefab);
    }
    
    public static void DestroyPrefab(GameObject prefab)
    {
        Instance.destroyPrefab2(prefab);
    }

    public void destroyPrefab2(GameObject prefab)
    {
        int i = 0;

        for (i = 0; i < listPrefab.Count; i++)
        {
            if (listPrefab[i].name == prefab.name)
            {
                break;
            }
        }

        if (i >= listPrefab.Count)
        {
            Debug.LogError("Prefab inexistant");
        }
        else {

            // Only inactive pooled objects are destroyed; instances handed out keep running but
            // have no pool afterwards.
            foreach (GameObject g in queue[i])
            {
                UnityEngine.Object.Destroy(g);
            }
            listPrefab.RemoveAt(i);
            queue.RemoveAt(i);
        }
    }

    public static void DestroyAllPrefab() {
        Instance.destroyAllPrefab2();
    }

    public void destroyAllPrefab2() {

        foreach (Queue<GameObject> q in queue)
        {
            foreach (GameObject g in q)
            {
                UnityEngine.Object.Destroy(g);
            }
        }

        queue.Clear();
        listPrefab.Clear();
    }

    public static GameObject Instantiate(GameObject prefab, Vector3 pos, Quaternion rot)
    {

        return Instance.instantiate2(prefab, pos, rot);
    }
    public static GameObject Instantiate(GameObject prefab, Vector3 pos)
    {
        return Instance.instantiate2(prefab, pos, Quaternion.identity);
    }
    public static GameObject Instantiate(GameObject prefab)
    {
        return Instance.instantiate2(prefab, Vector3.zero, Quaternion.identity);
    }

    public GameObject instantiate2(GameObject prefab, Vector3 pos, Quaternion rot) {
        int i = 0;
        for (i = 0; i < listPrefab.Count; i++)
        {
            if (listPrefab[i].name == prefab.name)
            {
                break;
            }
        }

        if (i >= listPrefab.Count)
        {
            Debug.LogError("Prefab inexistant");
            return null;
        }

        // An empty pool gains preloadMin new objects, so the 16th request on a pool of 15 creates
        // 15 more.
        if (queue[i].Count == 0)
        {
            for (int j = 0; j < preloadMin; j++)
            {
                GameObject tmpInstance = (GameObject)GameObject.Instantiate(prefab);
                tmpInstance.name = prefab.name;
                tmpInstance.SetActive(false);
                tmpInstance.transform.parent = this.transform;

                queue[i].Enqueue(tmpInstance);
            }
        }

        GameObject go = queue[i].Dequeue();
        // The object is detached from the spawner and activated before its position and rotation
        // are set.
        go.transform.parent = null;
        go.SetActive(true);

        go.transform.position = pos;
        go.transform.rotation = rot;
        return go;
    }

    public static void Destroy(GameObject obj)
    {
        Instance.destroy2(obj);

    }

    /// <summary>
    /// Returns an object to the pool chosen by its name; a renamed object or one whose pool was
    /// removed only logs an error and stays active.
    /// </summary>
    public void destroy2(GameObject obj) {
        int i = 0;
        for (i = 0; i < listPrefab.Count; i++)
        {
            if (listPrefab[i].name == obj.name)
            {
                break;
            }
        }

        if (i >= listPrefab.Count)
        {
            Debug.LogError("Prefab inexistant");
        }
        else {

            obj.SetActive(false);
            queue[i].Enqueue(obj);
            obj.transform.parent = this.transform;
        }
    }
}
