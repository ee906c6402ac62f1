/*
 * Balance asset base that publishes the most recently enabled asset of type T through a static
 * property.
 */
using FullInspector;

public class BalanceSingleton<T> : BalanceObject where T : BalanceSingleton<T>
{
    public static T instance { get; private set; }

    protected override void OnEnable()
    {
        base.OnEnable();

        // The cast holds because T is constrained to the deriving type; enabling another asset of
        // the same type replaces instance.
        instance = (T) this;
    }

    public virtual void Init()
    {
    }
}
