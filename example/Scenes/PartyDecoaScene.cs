using UnityEngine;

// The PartyDecoa level's objects as its scene would hold them; built under an inactive root the host activates.
public static class PartyDecoaScene
{
    public static void Build(Transform root)
    {
    }
}
