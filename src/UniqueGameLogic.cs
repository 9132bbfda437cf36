/*
 * Runs three endless coroutines that wait 3 seconds and then act once a second on the objects
 * tracked by UniqueObjectManager. One creates or destroys objects, one reparents them and one
 * rescales scene objects. They share the manager's lists, so each pass sees whatever the others
 * left.
 */
using System.Collections;
using UnityEngine;

public class UniqueGameLogic : MonoBehaviour
{
    public void Start()
    {
        StartCoroutine(DestroyOrCreateRoutine(3f, 1f));
        StartCoroutine(ScaleRoutine(3f, 1f));
        StartCoroutine(MakeChildRoutine(3f, 1f));
    }

    public IEnumerator DestroyOrCreateRoutine(float delaySeconds, float runEverySeconds)
    {
        yield return new WaitForSeconds(delaySeconds);

        while (true)
        {
            // When more than 9 objects are tracked, a random one is removed; otherwise a random
            // prefab spawns within 10 units of the origin. The count therefore settles around 10.
            if (UniqueObjectManager.CreatedObjects.Count > 9)
            {
                UniqueObjectManager.DestroyObject(UniqueObjectManager.CreatedObjects[Random.Range(0, UniqueObjectManager.CreatedObjects.Count)]);
            }
            else
            {
                UniqueObjectManager.InstantiatePrefab(UniqueObjectManager.Prefabs[Random.Range(0, UniqueObjectManager.Prefabs.Length)].name, (Random.insideUnitSphere * 10f), Random.rotation);
            }            

            yield return new WaitForSeconds(runEverySeconds);
        }
    }

    public IEnumerator MakeChildRoutine(float delaySeconds, float runEverySeconds)
    {
        yield return new WaitForSeconds(delaySeconds);

        while (true)
        {
            if (UniqueObjectManager.CreatedObjects.Count > 4)
            {
                // Random.Range with ints excludes the upper bound, so the parent is any element
                // except the first; with 5 objects it is index 1 to 4.
                UniqueObjectManager.CreatedObjects[0].transform.parent = UniqueObjectManager.CreatedObjects[Random.Range(1, UniqueObjectManager.CreatedObjects.Count)].transform;
            }
            yield return new WaitForSeconds(runEverySeconds);
        }
    }

    public IEnumerator ScaleRoutine(float delaySeconds, float runEverySeconds)
    {
        yield return new WaitForSeconds(delaySeconds);

        while (true)
        {
            // insideUnitSphere gives each axis a value between -1 and 1, so a scale can be zero or
            // negative.
            UniqueObjectManager.SceneObjects[Random.Range(0, UniqueObjectManager.SceneObjects.Length)].transform.localScale = (Random.insideUnitSphere);
            yield return new WaitForSeconds(runEverySeconds);
        }

    }
}
