using UnityEngine;

// The Makeup level's objects as its scene would hold them; built under an inactive root the host activates.
public static class MakeupScene
{
    public static void Build(Transform root)
    {
    }
}
