/*
 * Lets the player trace lines between PathPoint nodes by dragging. While the button is held,
 * Update raycasts at the pointer to find a node. If that node is a neighbour of the previously
 * touched node, it draws an animated line between them and removes the link from both ends. After
 * each drawn edge it checks every node in m_PathPointList, and raises OnFinish once none has links
 * left. Releasing the button clears both touched nodes, so the next drag starts a fresh chain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PathPointManager : MonoBehaviour
{
    public event Action OnFinish;
    public event Action OnTouched;
    public PathPoint[] m_PathPointList;
    public LayerMask m_DragRayMask;
    public Material m_LineMat;
    public Transform m_LineObjectRoot;

    //正在触点
    private PathPoint m_LastTouchedPathPoint;
    //本次触摸的点
    private PathPoint m_CurrentTouchedPathPoint;
    //是否已经触摸
    private bool m_isDown = false;

    void Start ()
    {
		
	}
	
	void Update ()
    {
        if (!isActiveAndEnabled)
        {
            return;
        }

        // Input is handled only while fewer than two touches are active, so multi-finger contact
        // is ignored.
        if (Input.touchCount < 2)
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (OnTouched != null)
                {
                    OnTouched();
                }
                m_isDown = true;
            }
            else if (m_isDown && Input.GetMouseButton(0))
            {
                PathPoint pp = CheckCollectPathPoint(Input.mousePosition, m_DragRayMask);
                if (pp != null)
                {
                    // Resting on the same node over several frames is skipped, so each visit to a
                    // node is handled once.
                    if (m_LastTouchedPathPoint != null && pp == m_LastTouchedPathPoint)
                    {
                        return;
                    }
                    m_CurrentTouchedPathPoint = pp;
                    if (m_LastTouchedPathPoint != null && m_LastTouchedPathPoint.IsLink(m_CurrentTouchedPathPoint))
                    {
                        AddLineRenderer(transform, m_LastTouchedPathPoint.transform.position, m_CurrentTouchedPathPoint.transform.position);
                        AudioManager.Instance.PlaySoundEffect("Level_Party/Bell");
                        // Removing the link from both ends marks the edge as used, so it cannot be
                        // drawn twice: for an A–B edge, after the drag A no longer lists B and B
                        // no longer lists A.
                        m_LastTouchedPathPoint.RemoveLink(m_CurrentTouchedPathPoint);
                        m_CurrentTouchedPathPoint.RemoveLink(m_LastTouchedPathPoint);
                        if (CheckPathPainIsFinish() && OnFinish != null)
                        {
                            OnFinish();
                        }
                    }
                    // The current node becomes the start of the next segment even when it was not
                    // linked, so dragging onto an unconnected node restarts the chain from that
                    // node.
                    m_LastTouchedPathPoint = m_CurrentTouchedPathPoint;
                }
            }
            else if (m_isDown && Input.GetMouseButtonUp(0))
            {
                m_isDown = false;
                m_CurrentTouchedPathPoint = null;
                m_LastTouchedPathPoint = null;
            }
        }
    }

    /// <summary>
    /// 检测是否拖动到路径点
    /// </summary>
    /// <param name="inputPos"></param>
    /// <param name="rayMask"></param>
    private PathPoint CheckCollectPathPoint(Vector2 inputPos, LayerMask rayMask)
    {
        // A zero-length ray at the pointer's world position returns the colliders on rayMask under
        // that point, and the first result that carries a PathPoint is returned.
        RaycastHit2D[] hit = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(inputPos), Vector2.zero, 0f, rayMask);
         
        if (hit!=null&&hit.Length>0)
        {
            foreach (var item in hit)
            {
                PathPoint pathPoint = item.collider.transform.GetComponent<PathPoint>();
                if (pathPoint != null)
                {
                    return pathPoint;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 检测是否完工
    /// </summary>
    private bool CheckPathPainIsFinish()
    {
        foreach (var item in m_PathPointList)
        {
            if (!item.IsFinish())
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 添加连线
    /// </summary>
    /// <param name="startPos"></param>
    /// <param name="endPos"></param>
    public  void AddLineRenderer(Transform parent, Vector3 startPos,Vector3 endPos)
    {

        GameObject line = new GameObject();
        GameObject moveObj = new GameObject();
        if (parent != null)
        {
            line.transform.SetParent(parent);
            moveObj.transform.SetParent(parent);
            line.transform.position = startPos;
            moveObj.transform.position = startPos;
        }
        line.AddComponent<LineRenderer>();
        LineRenderer lineR = line.GetComponent<LineRenderer>();
        lineR.material = m_LineMat;
        lineR.textureMode = LineTextureMode.Stretch;
        lineR.material.SetTextureScale("_MainTex", new Vector2(1f, 1f));
        lineR.sortingLayerName = "UI";

        // The line starts with both ends at startPos, and LineMove then stretches its second point
        // toward endPos.
        Vector3[] positions = new Vector3[] { startPos,startPos };

        lineR.positionCount = positions.Length;
        lineR.SetPositions(positions);
        lineR.endWidth = 0.1f;
        lineR.startWidth = 0.1f;

        StartCoroutine(LineMove(lineR,moveObj, startPos, endPos));
    }

    /// <summary>
    /// Each frame, copies the position of the tweened helper object into the line's second point,
    /// until DOMove's half-second tween completes and clears isMoving.
    /// </summary>
    IEnumerator LineMove(LineRenderer lineR,GameObject moveObj,Vector3 startPos,Vector3 endPos)
    {
        bool isMoving = true;
        Vector3[] positions = new Vector3[] { startPos, startPos };
        moveObj.transform.DOMove(endPos, 0.5f).OnComplete(() => { isMoving = false; });
        while (isMoving)
        {
            positions[1] = moveObj.transform.position;
            lineR.SetPositions(positions);
            yield return null;
        }
    }
}
