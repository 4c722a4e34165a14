// Stand-in for Unity's AnimationCurve and Keyframe (headless engine stand-in, see README): Hermite curve through its keys.
namespace UnityEngine
{
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    public class AnimationCurve
    {
        /// <summary>
        /// Here keys is a plain field, so changing its elements changes the curve; in Unity keys is
        /// a property that returns a copy, so such edits only take effect once the array is
        /// assigned back.
        /// </summary>
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys ?? new Keyframe[0];
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float slope = timeEnd == timeStart ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
        }

        // Clamped outside the keys; between two keys the Hermite spline of their values and tangents.
        public float Evaluate(float time)
        {
            if (keys.Length == 0)
            {
                return 0f;
            }
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            for (int i = 0; i < keys.Length - 1; i++)
            {
                Keyframe a = keys[i];
                Keyframe b = keys[i + 1];
                if (time <= b.time)
                {
                    float dt = b.time - a.time;
                    if (dt <= 0f)
                    {
                        return b.value;
                    }
                    float s = (time - a.time) / dt;
                    float s2 = s * s;
                    float s3 = s2 * s;
                    return (2f * s3 - 3f * s2 + 1f) * a.value + (s3 - 2f * s2 + s) * dt * a.outTangent
                        + (-2f * s3 + 3f * s2) * b.value + (s3 - s2) * dt * b.inTangent;
                }
            }
            return keys[keys.Length - 1].value;
        }
    }
}
