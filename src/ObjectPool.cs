//Namespaces

using System.Collections.Generic;

using UnityEngine;



/// <summary>

/// Ensures efficient allocation and deletion of unity prefab. You can have a pool for any unity prefab[only if the prefab inherits from Component]

/// </summary>

/// <typeparam name="T">The resource type[Component]</typeparam>

public class ObjectPool<T> where T : Component

{

    //A List for holding pooled objects for an individual object[like the enemy] 

    internal FIFOList<T> _pooledObjects;



    /// <summary>
    /// Inactive pooled objects are parked at this off-screen position.
    /// </summary>
    protected readonly Vector3 defaultPos = new Vector3(0, 80, 0);

    protected T _prefab;



    /// <summary>

    /// A Constructor that instaties the objects into the scene.

    /// </summary>

    /// <param name="obj">The prefab to be pooled</param>

    /// <param name="size">The number to be instantiated</param>

    public ObjectPool(T obj, int size)

    {

        _prefab = obj;

        _pooledObjects = new FIFOList<T>();

        Transform folderHolder = new GameObject(obj.name + "_pool").transform;



        for (int i = 0; i < size; i++) //Loop to instantiate the objects.

        {

            // Instances are created inactive under one holder object so the scene stays grouped.
            T newObj = Object.Instantiate(_prefab.gameObject, defaultPos, Quaternion.identity).GetComponent<T>();



            newObj.transform.SetParent(folderHolder);

            newObj.gameObject.SetActive(false);

            _pooledObjects.Add(newObj); //Add the object to the pooled objects list

        }



    }



    /// <summary>
    /// Lets subclasses fill the pool themselves.
    /// </summary>
    protected ObjectPool()

    {



    }



    /// <summary>
    /// Reuses an object from the FIFO list rather than allocating a new one. The pool never grows
    /// past its initial size.
    /// </summary>
    public virtual T Instantiate(Vector3 position, Quaternion quat)

    {

        T obj = _pooledObjects.PushFirst();



        obj.transform.position = position;

        obj.transform.rotation = quat;



        obj.gameObject.SetActive(true);



        return obj;

    }



    /// <summary>
    /// Deactivates and parks the object without freeing it, so it can be handed out again.
    /// </summary>
    public virtual void Destroy(GameObject obj)

    {

        obj.SetActive(false);

        obj.transform.position = defaultPos;

    }

}
