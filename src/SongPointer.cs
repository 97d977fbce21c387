/*
 * Grows its x scale from 0 toward 1 over MaxValue seconds of progress. Initialize must be called
 * before Progress.
 */
using UnityEngine;

public class SongPointer : MonoBehaviour {
    Transform tr;
    Vector3 addVec;
    float MaxValue
    {
        get;
        set;
    }

    public void Initialize(float maxValue)
    {
        tr = transform;
        tr.localScale = new Vector3(0, tr.localScale.y, tr.localScale.z);
        MaxValue = maxValue;
        addVec = Vector3.zero;
    }

    public void Progress(float step)
    {
        // The check happens before adding, so the scale can pass 1 by one step before it stops.
        if (tr.localScale.x > 1)
            return;
        // For a 200s track, a step of 0.02 adds 0.0001 to the scale.
        addVec.x = step / MaxValue;
        tr.localScale += addVec;
    }
}
