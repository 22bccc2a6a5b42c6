using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The reward at the end of a level. It closes by itself after a few seconds, runs OnComplete,
/// then goes to the map when autoMap is set.
/// </summary>
public class PresentPopupController : BasePopUp
{
    public bool autoMap = true;
    public Action OnComplete;

    private float m_ShowTime = 3f;

    protected override void OnShow()
    {
        base.OnShow();
        StartCoroutine(CloseLater());
    }

    private IEnumerator CloseLater()
    {
        yield return new WaitForSeconds(m_ShowTime);
        Close();
    }

    protected override void OnClose()
    {
        base.OnClose();
        if (OnComplete != null)
        {
            OnComplete();
        }
        if (autoMap)
        {
            Loading.Create("MapPage");
        }
    }
}
