/*
 * Gives each subclass T one shared instance. It is found in the scene, else loaded from a
 * Resources prefab named after T's full type name, else created on a new GameObject. The instance
 * survives scene loads, and destroy or quit clears the cache, so the next access searches again.
 */
using UnityEngine;

public abstract class ZALRADEXSingleton<T>: MonoBehaviour 
    where T : ZALRADEXSingleton<T>
{
    private static T m_Instance;

    public static T SharedInstance
    {
        get
        {
            if(m_Instance == null)
            {
                m_Instance = FindObjectOfType(typeof(T)) as T;
                if(m_Instance == null)
                {
                    Object loadObject = Resources.Load(typeof(T).ToString());
                    if(loadObject != null)
                    {
                        GameObject singletonObject = Instantiate(loadObject) as GameObject;
                        m_Instance = singletonObject.GetComponent<T>();
                    }
                }

                if (m_Instance == null) 
                {
                    m_Instance = new GameObject("Singleton of " + typeof(T).ToString(), typeof(T)).GetComponent<T>();
                    // Init runs only for this newly created object, not for instances found in the
                    // scene or loaded from a prefab.
                    m_Instance.Init();                    
                }

                DontDestroyOnLoad(m_Instance.gameObject);
            }
            return m_Instance;
        }
    }

    void Awake()
    {      
        
        // The first instance to wake claims the slot; later copies do not replace it.
        if(m_Instance == null)
        {
            m_Instance = this as T;
        }

        OnAwakeOverride();

    }

    void Start()
    {
        OnStartOverride();     
    }

    void Update()
    {
        OnUpdateOverride();      
    }

    void OnDestroy()
    {
        OnDestroyOverride();
        m_Instance = null;
    }
    
    protected virtual void OnAwakeOverride()
    {
    }
    
    protected virtual void OnStartOverride()
    {
    }
    
    protected virtual void OnUpdateOverride()
    {
    }

    protected virtual void OnDestroyOverride()
    {
    }

    public virtual void Init() { }

    public virtual void Create() { }

    void OnApplicationQuit()
    {
        m_Instance = null;
    }

}
