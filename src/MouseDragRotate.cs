/*
 * Spins whatever collider each touch lands on around the y axis, by the touch's horizontal drag
 * times speed.
 */
using UnityEngine;

public class MouseDragRotate : MonoBehaviour
{
    public float speed = 0.2f;

    void Update()
    {
        foreach (Touch touch in Input.touches)
        {
            Ray ray = Camera.main.ScreenPointToRay(touch.position);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                hit.transform.Rotate(new Vector3(0, -touch.deltaPosition.x * speed, 0));
            }
        }
    }
}
