using UnityEngine;

/// <summary>
/// The id a save handler is stored under; registers the handlers on its GameObject.
/// </summary>
public class UniqueId : MonoBehaviour
{
    public string Id;

    void Awake()
    {
        foreach (var handler in GetComponents<SaveLoadHandler>())
        {
            SaveLoadManager.Handle(handler);
        }
    }
}
