/*
 * Removes its own GameObject on the first frame after the target is destroyed or while it is
 * unassigned.
 */
using UnityEngine;

/// <summary>
/// 目标对象销毁，我也销毁
/// </summary>
public class DestroyWithTarget : MonoBehaviour
{
    public Transform target;

    private void Update()
    {
        if(!target)
        {
            Destroy(this.gameObject);
        }
    }
}
