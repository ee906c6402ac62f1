using UnityEngine;
using UnityEngine.UI;

public class FiredWindow : MonoBehaviour
{
    public GameObject m_Window;
    public Text m_Text;

    /// <summary>
    /// Opens the window with the text of that localisation id.
    /// </summary>
    public static void Show(int textId)
    {
        var window = FindObjectOfType<FiredWindow>();
        window.m_Text.text = LC.T(textId.ToString());
        window.m_Window.SetActive(true);
    }
}
