/// <summary>
/// The kinds of change that ObservableList passes to ChangedEvent listeners.
/// </summary>
public enum ObservableCollectionEvent
{
    Add,
    Remove,
    Replace,
    Clear,
}
