/*
 * Drives a bar by scaling its transform's x between 0 and 1, where a step equal to MaxValue spans
 * the whole bar. Initialize must run first: it caches the transform and sets the start to empty
 * or, when Reversed, to full.
 */
using System;
using UnityEngine;

public class LoadElement : MonoBehaviour
{
    private Transform tr;
    public bool Reversed;
    private float MaxValue { get; set; }

    public void Initialize(float maxValue)
    {
        tr = transform;
        tr.localScale = new Vector3(Reversed ? 1 : 0, tr.localScale.y, tr.localScale.z);
        MaxValue = maxValue;
    }

    public void Progress(float step)
    {
        // Stops once the bar is within 0.01 of its end, and a large step stops at the end.
        if (Helper.Approximately(tr.localScale.x, Reversed ? 0 : 1, 0.01f)) return;
        // Larger steps are reduced by whole MaxValues: MaxValue 1 and step 2.5 leave 0.5.
        if (step > MaxValue)
            for (; step > MaxValue; step -= MaxValue) ;
        if (!Reversed)
            tr.localScale += new Vector3(step / MaxValue, 0);
        else
            tr.localScale -= new Vector3(step / MaxValue, 0);
        tr.localScale = new Vector3(Mathf.Clamp01(tr.localScale.x), tr.localScale.y, tr.localScale.z);
    }

    public void ProgressRev(float step)
    {
        if (Helper.Approximately(tr.localScale.x, Reversed ? 0 : 1, 0.01f)) return;
        // Moves the other way from Progress and is not clamped.
        if (Reversed)
            tr.localScale += new Vector3(step / MaxValue, 0);
        else
            tr.localScale -= new Vector3(step / MaxValue, 0);
    }
    public void Progress()
    {
        tr.localScale = new Vector3(Reversed ? 0 : 1, tr.localScale.y, tr.localScale.z);
    }
}
