using UnityEngine;

/// <summary>
/// A car driving along world z at Speed (signed); ChickenMoverBot reads Speed and CollisionRect to
/// look ahead.
/// </summary>
public class CarMover : MonoBehaviour
{
    public float Speed;

    private void Update()
    {
        if (GameController.Instance.Pause)
        {
            return;
        }
        transform.position += Vector3.forward * Speed * Time.deltaTime;
    }

    /// <summary>
    /// In ChickenMoverBot's rect space: x is negative world z and y is world x. Cars only turn
    /// about y by whole half turns, so two opposite corners span the box.
    /// </summary>
    public Rect CollisionRect
    {
        get
        {
            var col = GetComponent<BoxCollider>();
            var a = transform.TransformPoint(col.center - col.size / 2);
            var b = transform.TransformPoint(col.center + col.size / 2);
            return Rect.MinMaxRect(Mathf.Min(-a.z, -b.z), Mathf.Min(a.x, b.x), Mathf.Max(-a.z, -b.z), Mathf.Max(a.x, b.x));
        }
    }
}
