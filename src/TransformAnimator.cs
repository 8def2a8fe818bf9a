using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Moves, turns and scales a panel's objects over a duration, for the MoveBy, Rotate and Scale
/// actions. Inline text "target;x,y[,z];duration" wins over the response fields.
/// </summary>
public class TransformAnimator : Singleton<TransformAnimator>
{
    public void MoveBy(ProjBasePanelCtrl parent, string text)
    {
        MoveBy(parent, null, null, 0, text);
    }

    /// <summary>
    /// Moves the target's local position by the vector.
    /// </summary>
    public void MoveBy(ProjBasePanelCtrl parent, string target, float[] values, float duration, string text)
    {
        if (TryRead(parent, ref target, ref values, ref duration, text, out Transform obj))
        {
            obj.DOLocalMove(obj.localPosition + ToVector(values, 0), duration);
        }
    }

    public void Rotate(ProjBasePanelCtrl parent, string text)
    {
        Rotate(parent, null, null, 0, text);
    }

    /// <summary>
    /// Turns the target's local euler angles by the vector.
    /// </summary>
    public void Rotate(ProjBasePanelCtrl parent, string target, float[] values, float duration, string text)
    {
        if (TryRead(parent, ref target, ref values, ref duration, text, out Transform obj))
        {
            obj.DOLocalRotate(obj.localEulerAngles + ToVector(values, 0), duration);
        }
    }

    public void Scale(ProjBasePanelCtrl parent, string text)
    {
        Scale(parent, null, null, 0, text);
    }

    /// <summary>
    /// Scales the target to the vector.
    /// </summary>
    public void Scale(ProjBasePanelCtrl parent, string target, float[] values, float duration, string text)
    {
        if (TryRead(parent, ref target, ref values, ref duration, text, out Transform obj))
        {
            obj.DOScale(ToVector(values, 1), duration);
        }
    }

    private bool TryRead(ProjBasePanelCtrl parent, ref string target, ref float[] values, ref float duration, string text, out Transform obj)
    {
        if (!string.IsNullOrEmpty(text))
        {
            string[] parts = PanelUtils.StripSpaces(text).Split(';');
            target = parts[0];
            values = Array.ConvertAll(parts[1].Split(','), float.Parse);
            if (parts.Length > 2)
            {
                duration = float.Parse(parts[2]);
            }
        }
        obj = null;
        if (string.IsNullOrEmpty(target) || values == null || values.Length == 0)
        {
            return false;
        }
        PanelUtils.ResolveTarget(parent, null, target, out ProjBasePanelCtrl targetPanel, out obj);
        return obj;
    }

    private Vector3 ToVector(float[] values, float defaultZ)
    {
        return new Vector3(values[0], values[1], values.Length > 2 ? values[2] : defaultZ);
    }
}
