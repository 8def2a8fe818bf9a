/*
 * Destroys its GameObject once GameUtils.IsVisibleFrustumPlanes stops returning true for its
 * position, checking every 0.05 seconds from Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MyUtils;

public class DestroyOnInvisible : MonoBehaviour
{
    private void Start()
    {
        StartCoroutine( OnDead());
    }

    private IEnumerator OnDead()
    {
        // One waiter is reused for every poll instead of being allocated on each pass.
        WaitForSeconds secondWaiter = new WaitForSeconds(0.05f);
        while (GameUtils.IsVisibleFrustumPlanes(transform.position))
        {
            yield return secondWaiter;
        }
        Destroy(gameObject);
    }
}
