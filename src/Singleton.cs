/// <summary>
/// Plain singleton: the first read of Instance makes one T and calls its Init.
/// </summary>
public class Singleton<T> where T : Singleton<T>, new()
{
    private static T instance;

    /// <summary>
    /// Whether Init has run; PanelManager guards with it because its constructor calls Init too.
    /// </summary>
    protected bool isInit;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
                instance.Init();
            }
            return instance;
        }
    }

    /// <summary>
    /// Forgets the instance, so the next read of Instance makes a new one.
    /// </summary>
    public static void Drop()
    {
        instance = null;
    }

    public virtual void Init()
    {
        isInit = true;
    }
}
