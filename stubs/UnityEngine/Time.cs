// Stand-in for Unity's Time (headless engine stand-in, see README): advanced by EngineLoop.Step.
namespace UnityEngine
{
    public static class Time
    {
        static double gameTime;

        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }

        public static float time
        {
            get { return (float)gameTime; }
        }

        internal static void Advance(float dt)
        {
            // dt is used uncapped here, unlike Unity, which clamps deltaTime to maximumDeltaTime.
            deltaTime = dt;
            gameTime += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            gameTime = 0;
            deltaTime = 0f;
            frameCount = 0;
        }
    }
}
