using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads image files from StreamingAssets into textures named after their path.
/// </summary>
public class ResManager
{
    public static readonly ResManager Instance = new ResManager();

    private Dictionary<string, Texture2D> m_Cache = new Dictionary<string, Texture2D>();

    /// <summary>
    /// Calls back with the texture, or null when the file is missing. Files are read at once, so
    /// the callback always runs before this returns, asynchronous or not.
    /// </summary>
    public void LoadTexture2DFromStreamingAsset(string path, Action<Texture2D> callback, bool async, bool cache)
    {
        Texture2D texture;
        // A cached texture that was destroyed since is read again.
        if (!m_Cache.TryGetValue(path, out texture) || !texture)
        {
            texture = null;
            string file = Path.Combine(Application.streamingAssetsPath, path);
            if (File.Exists(file))
            {
                texture = new Texture2D(2, 2);
                texture.LoadImage(File.ReadAllBytes(file));
                texture.name = path;
                if (cache)
                {
                    m_Cache[path] = texture;
                }
            }
        }
        callback(texture);
    }
}
