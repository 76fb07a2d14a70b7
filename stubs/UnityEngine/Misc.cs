// Stand-in for the Unity engine: UnityEngine.AudioListener, QualitySettings, Gizmos and GL. No sound is
// heard and nothing is drawn: the listener is a component to enable and disable, the quality level is a
// number kept, and the Gizmos and GL calls do nothing.
namespace UnityEngine
{
    /// <summary>
    /// The ears of the scene (no sound here).
    /// </summary>
    public class AudioListener : Behaviour
    {
    }

    /// <summary>
    /// The quality levels of the project's settings: six, from "Very Low" (0) to "Ultra" (5).
    /// </summary>
    public static class QualitySettings
    {
        private const int LevelCount = 6;
        internal const int DefaultLevel = 5;

        internal static int level = DefaultLevel;

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            level = Mathf.Clamp(index, 0, LevelCount - 1);
        }
    }

    /// <summary>
    /// Editor-only drawing: nothing is drawn.
    /// </summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }
    }

    /// <summary>
    /// Low-level drawing: nothing is drawn.
    /// </summary>
    public static class GL
    {
        public static void ClearWithSkybox(bool clearDepth, Camera camera)
        {
        }
    }

    public static partial class StandInPlayer
    {
        static partial void ResetRendering()
        {
            RenderTexture.active = null;
            QualitySettings.level = QualitySettings.DefaultLevel;
            Gizmos.color = Color.white;
            Gizmos.matrix = Matrix4x4.identity;
        }
    }
}
