using UnityEngine;

namespace ChickenRoad
{
    /// <summary>
    /// Turns the match camera half a turn about the world's y axis, so it looks along the leg the
    /// chicken walks next.
    /// </summary>
    public class CameraController : MonoBehaviour
    {
        private Vector3 _startPosition;
        private Quaternion _startRotation;

        private void Awake()
        {
            _startPosition = transform.position;
            _startRotation = transform.rotation;
        }

        public void Rotate()
        {
            var halfTurn = Quaternion.Euler(0, 180, 0);
            transform.position = halfTurn * transform.position;
            transform.rotation = halfTurn * transform.rotation;
        }

        public void Reset()
        {
            transform.position = _startPosition;
            transform.rotation = _startRotation;
        }
    }
}
