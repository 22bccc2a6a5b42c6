using UnityEngine;

// The FacialCare level's objects as its scene would hold them; built under an inactive root the host activates.
public static class FacialCareScene
{
    public static void Build(Transform root)
    {
    }
}
