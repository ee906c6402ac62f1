/// <summary>
/// Lets a window be shown, hidden and asked whether it is visible.
/// </summary>
public interface IAnimationController
{
    void Show(bool show);
    bool IsVisible();
}
