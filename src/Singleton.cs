/*
 * Keeps a static reference to one component of type T. Subclasses that override Awake must call
 * base.Awake so the reference gets set.
 */
using UnityEngine;


public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    public static T instance;

    public static T Instance { get { return instance; } }

    public bool isPersistant = false;

    public virtual void Awake()
    {
        // Persistent: the first instance is kept and later copies are destroyed. Non-persistent:
        // each new Awake overwrites the reference.
        if(isPersistant)
        {
            if (!instance)
            {
                instance = this as T;
            }
            else
            {
                DestroyObject(gameObject);
            }
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            instance = this as T;
        }
    }
}
