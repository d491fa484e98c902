using UnityEngine;

namespace GalaxyMerge.Utils
{
    /// <summary>
    /// Keeps its object at a point of the camera view (0..1 on each axis, 0.5 is the centre),
    /// moved by Margin in world units. Process applies the layout.
    /// </summary>
    public class CameraAnchor : MonoBehaviour
    {
        [SerializeField] private Vector2 _anchor = new Vector2(0.5f, 0.5f);
        [SerializeField] private Vector2 _margin;

        public Vector2 Margin
        {
            get { return _margin; }
            set { _margin = value; }
        }

        public void Process()
        {
            var size = Cam.GetViewportSize();
            var center = Cam.Main.transform.position;
            var position = transform.position;
            position.x = center.x + (_anchor.x - 0.5f) * size.x + _margin.x;
            position.y = center.y + (_anchor.y - 0.5f) * size.y + _margin.y;
            transform.position = position;
        }
    }
}
