using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A drag that scrubs: the check points its trigger point passes over are covered, and when the
/// covered share reaches the data's threshold onComplete is raised, once until ResetStatus.
/// </summary>
public class ScribbleCleanTool : MonoBehaviour
{
    public UGUIDrag drager;

    public ScribbleCheckData checkData;

    public UnityEvent<ScribbleCleanTool> onComplete = new UnityEvent<ScribbleCleanTool>();

    private bool[] m_Covered;
    private int m_CoveredCount;
    private bool m_Completed;
    private bool m_HasLastPoint;
    private Vector2 m_LastPoint;

    void Awake()
    {
        if (!drager)
            drager = GetComponent<UGUIDrag>();
    }

    void Update()
    {
        if (!drager || !drager.isDragging)
        {
            m_HasLastPoint = false;
            return;
        }

        Vector2 point = drager.triggerPos.position;
        // The whole path since the last frame scrubs, so a fast stroke skips nothing.
        Cover(m_HasLastPoint ? m_LastPoint : point, point);
        m_LastPoint = point;
        m_HasLastPoint = true;
    }

    void Cover(Vector2 from, Vector2 to)
    {
        if (m_Completed || !checkData)
            return;
        if (m_Covered == null || m_Covered.Length != checkData.points.Length)
            ResetStatus();

        for (int i = 0; i < m_Covered.Length; i++)
        {
            if (!m_Covered[i] && DistanceToSegment(checkData.GetWorldPoint(i), from, to) <= checkData.radius)
            {
                m_Covered[i] = true;
                m_CoveredCount++;
            }
        }

        if (m_CoveredCount > 0 && m_CoveredCount >= checkData.threshold * m_Covered.Length - 0.001f)
        {
            m_Completed = true;
            RaiseComplete();
        }
    }

    static float DistanceToSegment(Vector2 p, Vector2 a, Vector2 b)
    {
        Vector2 ab = b - a;
        float lengthSq = ab.x * ab.x + ab.y * ab.y;
        float t = lengthSq > 0 ? Mathf.Clamp01(((p.x - a.x) * ab.x + (p.y - a.y) * ab.y) / lengthSq) : 0;
        return Vector2.Distance(p, a + ab * t);
    }

    protected virtual void RaiseComplete()
    {
        onComplete.Invoke(this);
    }

    // Takes other points to cover and starts again.
    public void ResetCheckData(ScribbleCheckData data)
    {
        checkData = data;
        ResetStatus();
    }

    // Uncovers every point; the scribble may complete again.
    public void ResetStatus()
    {
        m_Covered = checkData ? new bool[checkData.points.Length] : null;
        m_CoveredCount = 0;
        m_Completed = false;
    }
}
