// Interpolation between two values by t in 0..1.
public static class Interpolate
{
    /// <summary>
    /// Example: from 0 to 8 at t = 0.25, this gives 2.
    /// </summary>
    public static float Linear(float start, float end, float t)
    {
        return start + (end - start) * t;
    }

    /// <summary>
    /// At t = 0.25, t doubles to 0.5 and the result is one sixteenth of the way; t = 0.5 gives the
    /// midpoint.
    /// </summary>
    public static float EaseInOutCubic(float start, float end, float t)
    {
        t *= 2f;
        if (t < 1f)
        {
            return start + (end - start) * 0.5f * t * t * t;
        }

        t -= 2f;
        return start + (end - start) * 0.5f * (t * t * t + 2f);
    }
}
