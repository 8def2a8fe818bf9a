/*
 * Two short screen and material effects. TintRenderers scales the colour of mesh, skinned and
 * sprite renderers by an intensity, and one frame later RestoreRoutine undoes it and calls
 * onComplete. SetVignetteIntensity sets the main camera's post-processing vignette from a light
 * level, and FadeVignetteRoutine fades it to zero after half a second. The static vignetteLock
 * counter makes a call that arrives during a fade restart that fade instead of starting a second
 * one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering.PostProcessing;

public class VignetteEffect
{
    /// <summary>
    /// 高亮渲染器
    /// </summary>
    public static void TintRenderers(Renderer[] renderers, float intensity, UnityAction onComplete = null)
    {
        for (int i = 0; i < renderers.Length; i++)
        {
            // Other renderer kinds, and mesh materials with neither property, are left unchanged.
            if (renderers[i] is MeshRenderer || renderers[i] is SkinnedMeshRenderer)
            {
                if (renderers[i].material.HasProperty("_ColorIntensity"))
                {
                    renderers[i].material.SetFloat("_ColorIntensity", intensity);
                }
                else if (renderers[i].material.HasProperty("_Color"))
                {
                    UiUtil.ModifyColorIntensity(renderers[i].material, intensity);
                }
            }
            else if (renderers[i] is SpriteRenderer)
            {
                var col = renderers[i].material.color * intensity;
                col.a = 1;
                renderers[i].material.color = col;
            }
        }

        // RestoreRoutine has to undo the change with the same intensity. For the _Color and sprite
        // paths the restore uses its reciprocal.
        MonoLizer.Instance.StartRoutine(RestoreRoutine(renderers, intensity, onComplete));
    }
    static IEnumerator RestoreRoutine(Renderer[] renderers, float intensity, UnityAction onComplete = null)
    {
        yield return null;

        for (int i = 0; i < renderers.Length; i++)
        {
            // A destroyed renderer is skipped; the others are still restored and onComplete fires.
            if (!renderers[i]) continue;

            if (renderers[i] is MeshRenderer || renderers[i] is SkinnedMeshRenderer)
            {
                if (renderers[i].material.HasProperty("_ColorIntensity"))
                {
                    // Set to 1 rather than to a value read beforehand, so a material whose
                    // _ColorIntensity was not 1 before the tint ends at 1.
                    renderers[i].material.SetFloat("_ColorIntensity", 1); 
                }
                else if (renderers[i].material.HasProperty("_Color"))
                {
                    var defaultIntensity = 1 / intensity;
                    UiUtil.ModifyColorIntensity(renderers[i].material, defaultIntensity);
                }
            }
            else if (renderers[i] is SpriteRenderer)
            {
                // The rgb goes back to its earlier colour; the alpha stays at the 1 the tint set.
                UiUtil.ModifyColorIntensity(renderers[i].material, 1 / intensity);
            }
        }

        if(null != onComplete)
            onComplete();
    }

    static Vignette vignette;
    /// <summary>
    /// 0 means no fade routine is running; a value above 1 tells the running fade to restart.
    /// </summary>
    static int vignetteLock = 0;
    /// <summary>
    /// 获取并缓存PostProcessing情况设置
    /// </summary>
    static void GetVignette()
    {
        PostProcessVolume postProcessVolume = Camera.main.GetComponent<PostProcessVolume>();
        if (postProcessVolume)
        {
            postProcessVolume.profile.TryGetSettings(out vignette);
        }
    }
    /// <summary>
    /// 暗角效果
    /// </summary>
    /// <param name="lightIntensity"></param>
    /// <param name="onComplete"></param>
    public static void SetVignetteIntensity(float lightIntensity, UnityAction onComplete = null)
    {
        if (!vignette)
        {
            GetVignette();
        }

        // Darker light gives a stronger vignette, with a floor of 0.35: light 0.2 gives 0.48,
        // while light 0.5 gives 0.3, which is raised to 0.35.
        var realInten = (1 - lightIntensity) * 0.6f;
        realInten = realInten < 0.35f ? 0.35f : realInten;
        vignette.intensity.value = realInten;

        vignetteLock++;
        // A fade is already running; it will see the raised count and restart from the new value.
        if (vignetteLock > 1)
            return;

        MonoLizer.Instance.StartRoutine(FadeVignetteRoutine());
    }
    /// <summary>
    /// Vignette效果还原
    /// </summary>
    /// <returns></returns>
    static IEnumerator FadeVignetteRoutine()
    {
        yield return new WaitForSeconds(0.5f);

        // The speed makes the fade from the current value take about 0.5 seconds; for example,
        // 0.48 fades at 0.96 per second.
        var speed = vignette.intensity.value / 0.5f;
        while (vignette.intensity.value > 0)
        {
            // A newer call has arrived, so this routine hands over to a fresh one. The new routine
            // waits another 0.5 seconds and recomputes the speed from the current value. Each
            // handover lowers the count by one.
            if (vignetteLock > 1)
            {
                vignetteLock--;
                MonoLizer.Instance.StartRoutine(FadeVignetteRoutine());
                yield break;
            }

            vignette.intensity.value -= speed * Time.deltaTime;
            yield return null;
        }
        // The last step can go below zero, so the value is set to exactly 0 and the counter is
        // cleared for the next call.
        vignetteLock = 0;
        vignette.intensity.value = 0;
    }
}
