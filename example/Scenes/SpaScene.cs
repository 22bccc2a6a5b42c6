using UnityEngine;

// The Spa level's objects as its scene would hold them; built under an inactive root the host activates.
public static class SpaScene
{
    public static void Build(Transform root)
    {
    }
}
