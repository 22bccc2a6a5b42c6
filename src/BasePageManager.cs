using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the page managers. loadedSprite and loadedTexture2D come from BaseView; sharedData holds
/// what one page passes on to the next.
/// </summary>
public class BasePageManager : BaseView
{
    public static Dictionary<string, object> sharedData = new Dictionary<string, object>();
}
