using UnityEngine;

/// <summary>
/// Names the object that shows when this collider is used.
/// </summary>
public class ColliderLink : MonoBehaviour
{
    public Transform m_LinkObject;
}
