/*
 * Moves its GameObject with a target and destroys itself once the target is gone. It either snaps
 * to the target's position or adds the target's movement each frame, which keeps the starting
 * offset.
 */
using UnityEngine;

/// <summary>
/// 跟随目标移动，始终保持相对距离
/// </summary>
public class MoveWithTarget : MonoBehaviour
{
    [Header("跟随移动的目标")]
    public Transform target;
    private Vector3 oldTargetPos;

    [Header("是否与目标位置相同")]
    public bool isSamePosWithTarget = false;

    private void Start()
    {
        if(target)
        {
            oldTargetPos = target.position;
        }
    }

    private void LateUpdate()
    {
        if (!target)
        {
            Destroy(this.gameObject);
            return;
        }

        if(isSamePosWithTarget)
        {
            this.transform.position = target.position;
        }
        else
        {
            // Example: if the target moves from (0,0,0) to (1,0,2) this frame, this object also
            // shifts by (1,0,2).
            Vector3 curDelta = target.position - oldTargetPos;
            oldTargetPos = target.position;

            this.transform.position += curDelta;
        }


    }


}
