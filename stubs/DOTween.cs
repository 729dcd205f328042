// Stand-in for DOTween (DG.Tweening): the two tweens the game calls, stepped by the Engine's loop, dropped with their target.
using System;
using System.Collections;
using UnityEngine;

namespace DG.Tweening;

public static class ShortcutExtensions
{
    public static void DOFade(this SpriteRenderer target, float endValue, float duration)
    {
        float from = target.color.a;
        Engine.Run(target, Tween(duration, p => target.color = target.color with { a = from + (endValue - from) * p }));
    }

    /// <summary>
    /// Elasticity is ignored here, and neither tween is returned, unlike DOTween, whose shortcuts
    /// return a Tweener.
    /// </summary>
    public static void DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
    {
        Vector3 rest = target.eulerAngles;
        Engine.Run(target, Tween(duration, p => target.eulerAngles = rest + punch * (MathF.Sin(p * vibrato * MathF.PI) * (1 - p))));
    }

    static IEnumerator Tween(float duration, Action<float> apply)
    {
        for (float start = Engine.time, p = 0; p < 1;)
        {
            yield return null;
            p = Math.Min(1, (Engine.time - start) / duration);
            apply(p);
        }
    }
}
