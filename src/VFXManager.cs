/*
 * Declares the effect types and plays pooled effects by type. PlayEffect takes an object from
 * EffectPool, may reparent it, runs killAction, moves it into place and plays its particle
 * systems. It then starts a routine that waits for those systems to stop, calls onComplete and
 * returns the object to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering.PostProcessing;

/// <summary>
/// Member order matters: EffectPool stores each prefab at the index of the member with the same
/// name, so Thunder_Found is slot 0 and Destruction_Player is slot 4. A new member needs a prefab
/// of the same name.
/// </summary>
public enum VFXType
{
    Thunder_Found,

    Kill_Impact,
    Kill_SkullM,

    Destruction_Enemy,
    Destruction_Player,

}
public class EffectSpawner
{
    /// <summary>
    /// 根据类型 播放特效
    /// </summary>
    /// <param name="vfxType"></param>
    /// <param name="parent"></param>
    public static void PlayEffect(VFXType vfxType, Vector3 position, Transform parent = null, UnityAction killAction = null, UnityAction onComplete = null)
    {
        var go = EffectPool.Take(vfxType);
        // Only the two destruction types use parent; for other types the argument is ignored and a
        // pooled object keeps whatever parent it had.
        if (vfxType == VFXType.Destruction_Enemy || vfxType == VFXType.Destruction_Player)
        {
            go.transform.parent = parent;
        }

        if (null != killAction) killAction();

        SetPositionAndPlay(go, position);

        MonoLizer.Instance.StartRoutine(StopVFXSimple(vfxType, go, onComplete));
    }

    static IEnumerator StopVFXSimple(VFXType effectType, GameObject target, UnityAction onFinished = null)
    {
        var pss = target.GetComponentsInChildren<ParticleSystem>(true);
        foreach (var ps in pss)
        {
            // A destroyed system counts as finished. The systems are waited on one after another,
            // so the wait ends when the last one stops.
            while (ps && ps.isPlaying)
            {
                yield return null;
            }
        }
        pss = null;

        if (null != onFinished) onFinished();

        EffectPool.Return(effectType, target);
    }

    /// <summary>
    /// 播放特效
    /// </summary>
    /// <param name="vfx"></param>
    /// <param name="position"></param>
    public static void SetPositionAndPlay(GameObject vfx, Vector3 position)
    {
        vfx.transform.position = position;
        //特效开始
        PlayParticles(vfx);
    }

    /// <summary>
    /// 播放粒子系统
    /// </summary>
    /// <param name="go"></param>
    public static void PlayParticles(GameObject go)
    {
        var pss = go.GetComponentsInChildren<ParticleSystem>(true);
        foreach (var ps in pss)
        {
            ps.Play();
        }
    }
    /// <summary>
    /// 停止粒子系统
    /// </summary>
    /// <param name="go"></param>
    public static void StopParticles(GameObject go)
    {
        var pss = go.GetComponentsInChildren<ParticleSystem>(true);
        foreach (var ps in pss)
        {
            ps.Stop();
        }
    }
}
