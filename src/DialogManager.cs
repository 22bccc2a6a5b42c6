using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// The story's speech bubble, its lines read from a dialog XML file in StreamingAssets:
/// &lt;dialogs&gt;&lt;dialog id="0"&gt;text&lt;/dialog&gt;...&lt;/dialogs&gt;.
/// </summary>
public class DialogManager
{
    private static DialogManager s_Instance = new DialogManager();

    private Dictionary<int, string> m_Texts = new Dictionary<int, string>();
    private bool m_Active = true;
    private string m_Text;

    public static DialogManager GetInstance()
    {
        return s_Instance;
    }

    /// <summary>
    /// The text in the open bubble, null when none is open.
    /// </summary>
    public string CurrentText
    {
        get { return m_Active ? m_Text : null; }
    }

    public void InitDialog(string path)
    {
        m_Texts.Clear();
        m_Text = null;
        m_Active = true;
        string file = Application.streamingAssetsPath + "/" + path;
        if (!File.Exists(file))
        {
            Debug.LogError("Dialog file missing: " + path);
            return;
        }
        XmlDocument doc = new XmlDocument();
        doc.Load(file);
        foreach (XmlElement line in doc.DocumentElement.GetElementsByTagName("dialog"))
        {
            m_Texts[int.Parse(line.GetAttribute("id"))] = line.InnerText;
        }
    }

    public void SetActive(bool active)
    {
        m_Active = active;
    }

    public void ShowDialog(int id)
    {
        m_Texts.TryGetValue(id, out m_Text);
    }

    /// <summary>
    /// Puts another line into the open bubble; with none open it does nothing.
    /// </summary>
    public void ChangeText(int id)
    {
        if (m_Text != null)
        {
            ShowDialog(id);
        }
    }

    public void HideAll()
    {
        m_Text = null;
    }
}
