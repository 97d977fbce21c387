/*
 * Builds one shared pool that holds two inactive copies of every prefab passed in, all parented
 * under a single "<name>_pool" object, and reactivates a chosen pooled instance on request.
 * Because the pool can mix prefabs, callers pick the exact instance to reuse instead of taking the
 * next one in order.
 */
using UnityEngine;



internal class ObjectPoolVarious<T> : ObjectPool<T> where T : Component

{

    public ObjectPoolVarious(string name, params T[] prefabs)

    {

        _pooledObjects = new FIFOList<T>();

        Transform folderHolder = new GameObject(name + "_pool").transform;



        int objType = 0;

        // Runs twice per prefab, and objType advances after every odd i, so i = 0 and 1 copy
        // prefabs[0], and i = 2 and 3 copy prefabs[1].
        for (int i = 0; i < prefabs.Length*2; i++) //Loop to instantiate the objects.

        {

            T newObj = Object.Instantiate(prefabs[objType].gameObject, defaultPos, Quaternion.identity).GetComponent<T>();



            newObj.transform.SetParent(folderHolder);

            newObj.gameObject.SetActive(false);

            _pooledObjects.Add(newObj); //Add the object to the pooled objects list



            if (i % 2 == 1)

            {

                objType++;

            }

        }

    }



    public T Instantiate(T obj, Vector3 position, Quaternion quat)

    {

        // A null instance, such as a failed type lookup by the caller, returns null and leaves the
        // pool unchanged.
        if (obj == null) return null;



        _pooledObjects.PushFrom(_pooledObjects.IndexOf(obj));



        obj.transform.position = position;

        obj.transform.rotation = quat;



        obj.gameObject.SetActive(true);



        return obj;

    }

}
