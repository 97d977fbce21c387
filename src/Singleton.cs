using UnityEngine;


/// <summary>
/// Base for scene singletons; each Awake replaces the static instance.
/// </summary>
public class Singleton<Instance> : MonoBehaviour where Instance : Singleton<Instance>
{
    public static Instance instance;

    public bool isPersistant = false;

    public virtual void Awake()
    {
        if(isPersistant)
        {
            // Persistent copies keep the first instance and destroy later duplicates.
            if (!instance)
            {
                instance = this as Instance;
            }
            else
            {
                DestroyObject(gameObject);
            }
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            instance = this as Instance;
        }
    }
}
