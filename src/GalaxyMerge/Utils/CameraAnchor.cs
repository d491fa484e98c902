using UnityEngine;

namespace GalaxyMerge.Utils
{
    /// <summary>
    /// Keeps its object at a point of the camera's view edge (0..1 on each axis; the default is
    /// the middle of the bottom edge), moved by Margin in world units. Process applies it.
    /// </summary>
    public class CameraAnchor : MonoBehaviour
    {
        [SerializeField] private Vector2 _anchor = new Vector2(0.5f, 0f);
        [SerializeField] private Vector2 _margin;

        public Vector2 Margin
        {
            get { return _margin; }
            set { _margin = value; }
        }

        public void Process()
        {
            var size = Cam.GetViewportSize();
            // Only x and y are set; z keeps its value.
            var position = transform.position;
            var center = Cam.Main.transform.position;
            // Anchor (0.5, 0) with a view height of 10 puts y at center - 5 + margin.y, and x at
            // center + margin.x.
            position.x = center.x + (_anchor.x - 0.5f) * size.x + _margin.x;
            position.y = center.y + (_anchor.y - 0.5f) * size.y + _margin.y;
            transform.position = position;
        }
    }
}
