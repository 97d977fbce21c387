/*
 * Keeps a list of Enemy and Junk colliders inside this trigger and, while any of them stay, sorts
 * the list by distance to the ship and hands the nearest to Ship.TriggerStay2D.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GlobalTrigger : Singleton<GlobalTrigger>
{
    public List<Collider2D> ActualColliders;

    private Collider2D _cache;

    public void Start()
    {
        ActualColliders = new List<Collider2D>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Enemy") || other.CompareTag("Junk"))
        {
            if (other.gameObject.layer != LayerMask.NameToLayer("GlobalTrigger"))
                ActualColliders.Add(other);
        }
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (!other.CompareTag("Enemy") && !other.CompareTag("Junk"))
            return;

        if (ActualColliders.Count == 0)
            return;
        SortByDistance();

        Ship.instance.TriggerStay2D(ActualColliders[0]);
    }

    public void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Enemy") || other.CompareTag("Junk"))
            ActualColliders.Remove(other);
    }

    public void SortByDistance()
    {
        // Destroyed objects compare equal to null in Unity, so they are dropped before the sort
        // reads their transforms.
        ActualColliders.RemoveAll(x => x == null);
        ActualColliders.Sort((unit1, unit2) =>
        {
            // Squared distances give the same order as real distances without a square root.
            return (Ship.instance.ThisTransform.position - unit1.transform.position).sqrMagnitude
                .CompareTo((Ship.instance.ThisTransform.position - unit2.transform.position).sqrMagnitude);
        });
    }
}
