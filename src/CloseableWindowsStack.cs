using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Escape closes the window opened last, unless DontClose is set.
/// </summary>
public class CloseableWindowsStack : MonoBehaviour
{
    public static bool DontClose;

    internal static readonly List<CloseableWindow> m_Windows = new List<CloseableWindow>();

    public static IEnumerable<CloseableWindow> windows { get { return m_Windows.Where(w => w); } }

    void Update()
    {
        var top = windows.LastOrDefault();
        if (Input.GetKeyDown(KeyCode.Escape) && !DontClose && top)
        {
            top.onClose.Invoke();
        }
    }
}
