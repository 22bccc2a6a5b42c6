using UnityEngine.UI;

/// <summary>
/// An image slot and the name of the sprite it shows.
/// </summary>
[System.Serializable]
public class Chip
{
    public Image m_Chilp;

    public string m_ImageName;
}
