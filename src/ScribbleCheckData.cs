using UnityEngine;

/// <summary>
/// Points a scribble must cover, local to this transform, and the share of them that is enough.
/// </summary>
public class ScribbleCheckData : MonoBehaviour
{
    public Vector3[] points = new Vector3[0];

    // Share of the points, 0 to 1, that completes the scribble.
    public float threshold = 0.8f;

    // World distance from the trigger point within which a point is covered.
    public float radius = 0.3f;

    public Vector3 GetWorldPoint(int index)
    {
        return transform.TransformPoint(points[index]);
    }
}
