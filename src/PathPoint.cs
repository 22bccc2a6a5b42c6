/*
 * A node in a connect-the-dots graph: m_Link holds the neighbours still waiting to be joined,
 * IsFinish is true once that list is empty, and RemoveLink lets the dragging logic strike off an
 * edge after it has been drawn.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PathPoint : MonoBehaviour
{
    public LineTextureMode textureMode;
    public float tileAmount = 1f;
    private LineRenderer[] m_LineRenderer;
    public List<PathPoint> m_Link;
    private Collider m_Collider;

	void Start ()
    {
    }

    /// <summary>
    /// 判断是否是终点
    /// </summary>
    public bool IsFinish()
    {
        if (m_Link.Count == 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 要检测的点是否与自身相连
    /// </summary>
    public bool IsLink(PathPoint pathPoint)
    {
        if (m_Link.Count > 0)
        {
            foreach (var item in m_Link)
            {
                if (pathPoint == item)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 移除绑定的点
    /// </summary>
    public void RemoveLink(PathPoint pp)
    {
        // List.Remove drops only the first matching entry and leaves the list unchanged if pp is
        // not in it.
        m_Link.Remove(pp);
    }
}
