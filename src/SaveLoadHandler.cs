using System.Collections.Generic;

/// <summary>
/// A part of the game that writes its state into a queue and reads it back in the same order.
/// </summary>
public interface SaveLoadHandler
{
    void OnSave(Queue<object> data);
    void OnLoad(Queue<object> data);
    string HandlerID();
}
