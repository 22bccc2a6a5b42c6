using UnityEngine;

// The RoomClean level's objects as its scene would hold them; built under an inactive root the host activates.
public static class RoomCleanScene
{
    public static void Build(Transform root)
    {
    }
}
