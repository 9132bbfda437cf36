// Easy Save 2 replacement: the unique-objects example's manager. It lists the scene's objects and
// prefabs, makes named copies of prefabs and keeps the ones it made.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UniqueObjectManager : MonoBehaviour
{
    public GameObject[] sceneObjects;
    public GameObject[] prefabs;

    public static GameObject[] SceneObjects;
    public static GameObject[] Prefabs;
    public static List<GameObject> CreatedObjects = new List<GameObject>();

    void Awake()
    {
        SceneObjects = sceneObjects;
        Prefabs = prefabs;
        CreatedObjects = new List<GameObject>();
    }

    public static GameObject InstantiatePrefab(string prefabName, Vector3 position, Quaternion rotation)
    {
        GameObject copy = Instantiate(Prefabs.First(p => p.name == prefabName), position, rotation);
        CreatedObjects.Add(copy);
        return copy;
    }

    public static void DestroyObject(GameObject obj)
    {
        CreatedObjects.Remove(obj);
        Destroy(obj);
    }
}
