/*
 * When destroyed, lowers ActualCount on the CaterpillarBoss found two parents up.
 */
using UnityEngine;

public class Counter : MonoBehaviour
{
    private CaterpillarBoss cb;
    private void Start () {
        cb = transform.parent.parent.GetComponent<CaterpillarBoss>();
	}
    private void OnDestroy () {
        cb.ActualCount--;
	}
}
