/*
 * Base for pooled enemy behaviours: Awake caches the transform, and the ObjectPool that owns this
 * instance is stored and returned through the IAIInfo members.
 */
using UnityEngine;

public abstract class AI : MonoBehaviour, IAIInfo<AI>
{
    public float Speed;
    protected internal Transform ThisTransform;
    private ObjectPool<AI> _pool;

    public virtual void Awake()
	{
        ThisTransform = transform;
    }

    public ObjectPool<AI> GetPool()
    {
        return _pool;
    }

    public void SetPool(ObjectPool<AI> p)
    {
        _pool = p;
    }
}
