using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the views, pages and popups: preloads its sprite and texture lists into the one store
/// the whole game shares, and swaps sprites loaded from StreamingAssets.
/// </summary>
public class BaseView : MonoBehaviour
{
    // One store for the whole game, keyed by the file's path under StreamingAssets.
    public static Dictionary<string, Sprite> loadedSprite = new Dictionary<string, Sprite>();
    public static Dictionary<string, Texture2D> loadedTexture2D = new Dictionary<string, Texture2D>();

    [Header("Preload")]
    public List<string> preloadSprites = new List<string>();
    public List<string> preloadTextures = new List<string>();

    public event Action OnPreloaded;

    /// <summary>
    /// Loads both lists at once (a missing file is left out of the store), then PreLoadComplete.
    /// </summary>
    public void StartPreLoad()
    {
        foreach (string path in preloadTextures)
        {
            ResManager.Instance.LoadTexture2DFromStreamingAsset(path, (t) =>
            {
                if (t)
                {
                    loadedTexture2D[path] = t;
                }
            }, false, true);
        }
        foreach (string path in preloadSprites)
        {
            LoadSprite(path);
        }
        PreLoadComplete();
    }

    protected virtual void PreLoadComplete()
    {
        if (OnPreloaded != null)
        {
            OnPreloaded();
        }
    }

    /// <summary>
    /// The sprite made from the file at path, named after it and kept in loadedSprite; null when
    /// the file is missing.
    /// </summary>
    public static Sprite LoadSprite(string path)
    {
        Sprite sprite;
        // A sprite destroyed by a popup that owned it is loaded again.
        if (loadedSprite.TryGetValue(path, out sprite) && sprite)
        {
            return sprite;
        }
        ResManager.Instance.LoadTexture2DFromStreamingAsset(path, (t) =>
        {
            sprite = t ? Sprite.Create(t, new Rect(0f, 0f, t.width, t.height), Vector2.one * 0.5f) : null;
        }, false, true);
        if (sprite)
        {
            sprite.name = path;
            loadedSprite[path] = sprite;
        }
        return sprite;
    }

    protected IEnumerator LoadSpriteAndReplace(string path, SpriteRenderer target, Action<Sprite> onLoaded = null)
    {
        Sprite sprite = LoadSprite(path);
        if (target && sprite)
        {
            target.sprite = sprite;
        }
        return CallBack(sprite, onLoaded);
    }

    protected IEnumerator LoadSpriteAndReplace(string path, Image target, Action<Sprite> onLoaded = null)
    {
        Sprite sprite = LoadSprite(path);
        if (target && sprite)
        {
            target.sprite = sprite;
        }
        return CallBack(sprite, onLoaded);
    }

    // The callback runs when the coroutine starts, after the sprite is set.
    IEnumerator CallBack(Sprite sprite, Action<Sprite> onLoaded)
    {
        if (onLoaded != null)
        {
            onLoaded(sprite);
        }
        yield break;
    }
}
