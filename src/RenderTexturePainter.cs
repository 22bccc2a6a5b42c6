using UnityEngine;

/// <summary>
/// A surface painted on through its own material, canvasMat, made by Init.
/// </summary>
public class RenderTexturePainter : MonoBehaviour
{
    [HideInInspector]
    public bool isInited;

    [HideInInspector]
    public Material canvasMat;

    // Limits where the paint shows.
    public Texture maskTexture;

    public void Init()
    {
        canvasMat = new Material(Shader.Find("Sprites/Default"));
        Renderer r = GetComponent<Renderer>();
        if (r)
            r.sharedMaterial = canvasMat;
        isInited = true;
    }
}
