using UnityEngine;

namespace GalaxyMerge.Utils
{
    /// <summary>
    /// The main camera and the world-space size of what it shows.
    /// </summary>
    public static class Cam
    {
        /// <summary>
        /// Camera.main is looked up on every access and is null without a camera tagged MainCamera.
        /// </summary>
        public static Camera Main => Camera.main;

        /// <summary>
        /// Width and height of the orthographic view in world units.
        /// </summary>
        public static Vector2 GetViewportSize()
        {
            // orthographicSize is half the height: size 5 and aspect 0.5 give a 5 by 10 view.
            var height = Main.orthographicSize * 2f;
            return new Vector2(height * Main.aspect, height);
        }
    }
}
