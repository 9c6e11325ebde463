using UnityEngine;

public static partial class MathUtils
{
    /// <summary>
    /// Eases t in 0..1: it speeds up on a sine curve until k1, runs evenly to k2 and slows down on a
    /// sine curve after it. Ease(t, 0, 1) is t.
    /// </summary>
    public static float Ease(float t, float k1, float k2)
    {
        float f = k1 * 2 / Mathf.PI + k2 - k1 + (1.0f - k2) * 2 / Mathf.PI;
        float s;
        if (t < k1)
            s = k1 * (2 / Mathf.PI) * (Mathf.Sin((t / k1) * Mathf.PI / 2 - Mathf.PI / 2) + 1);
        else if (t < k2)
            s = 2 * k1 / Mathf.PI + t - k1;
        else
            s = 2 * k1 / Mathf.PI + k2 - k1 + ((1 - k2) * (2 / Mathf.PI)) * Mathf.Sin(((t - k2) / (1.0f - k2)) * Mathf.PI / 2);
        return s / f;
    }
}
