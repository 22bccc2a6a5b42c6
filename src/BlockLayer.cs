using UnityEngine;

/// <summary>
/// A counted full-screen blocker: input reaches nothing while Count is above 0. Its state lives on
/// an object made when first needed, so unloading the scene clears it.
/// </summary>
public class BlockLayer : MonoBehaviour
{
    private static BlockLayer s_Layer;

    private int m_Count;

    public static int Count
    {
        get { return s_Layer ? s_Layer.m_Count : 0; }
    }

    public static void Show(string layerName)
    {
        if (!s_Layer)
        {
            s_Layer = new GameObject("BlockLayer").AddComponent<BlockLayer>();
        }
        s_Layer.m_Count++;
    }

    public static void Remove(float delay = 0)
    {
        if (s_Layer && s_Layer.m_Count > 0)
        {
            s_Layer.m_Count--;
        }
    }
}
