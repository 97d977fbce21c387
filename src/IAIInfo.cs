using UnityEngine;

/// <summary>
/// Gives the pool an enemy came from, so it can be returned there instead of destroyed.
/// </summary>
public interface IAIInfo<T> where T : Component
{
    ObjectPool<T> GetPool();
}
