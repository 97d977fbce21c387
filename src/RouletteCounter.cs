/*
 * Runs a once-per-second countdown shown in this object's Text and tells the stored Roulette it
 * can spin when the countdown reaches zero. Count replaces any running countdown. Disable only
 * clears the label.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class RouletteCounter : Singleton<RouletteCounter>
{
    private Roulette _roulette;

    public override void Awake()
    {
        // The base call must run first so that the static instance is set before Disable uses it.
        base.Awake();
        Disable();
    }

    public static void Count(TimeSpan span, Roulette r)
    {
        // Stopping all coroutines first means a repeated call restarts the countdown instead of
        // running two of them at once.
        instance.StopAllCoroutines();
        instance._roulette = r;
        instance.StartCoroutine(Counting(span));
    }

    static IEnumerator Counting(TimeSpan span)
    {
        TimeSpan actualSpan = new TimeSpan(0, 0, 0, 0);
        WaitForSeconds w1 = new WaitForSeconds(1);

        Text ctext = instance.GetComponent<Text>();
        TimeSpan second = TimeSpan.FromSeconds(1);
        
        // Text is written before each wait, so span 3s shows 0:0:2, 0:0:1 and 0:0:0 a second
        // apart, and CanSpin runs after the third wait; fields are not zero-padded.
        while(span != actualSpan)
        {
            span -= second;
            ctext.text = span.Hours + ":" + span.Minutes + ":" + span.Seconds;
            yield return w1;
        }
        instance._roulette.CanSpin();
    }

    public static void Disable()
    {
        instance.GetComponent<Text>().text = "";
    }
}
