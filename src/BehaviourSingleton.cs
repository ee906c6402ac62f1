using FullInspector;

/// <summary>
/// The live T of the scene, looked up on first use and again once the one found is destroyed.
/// </summary>
public class BehaviourSingleton<T> : BaseBehavior where T : BehaviourSingleton<T>
{
    private static T m_Instance;

    public static T instance
    {
        get
        {
            if (!m_Instance)
            {
                m_Instance = FindObjectOfType<T>();
            }
            return m_Instance;
        }
    }
}
