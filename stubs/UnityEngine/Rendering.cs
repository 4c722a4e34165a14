// Stand-in for Unity's SpriteRenderer and Gizmos (headless engine stand-in, see README): nothing is drawn.
namespace UnityEngine
{
    public sealed class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public bool enabled = true;
    }

    public static class Gizmos
    {
        public static Color color;

        /// <summary>
        /// Draws nothing, unlike Unity.
        /// </summary>
        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }
}
