using UnityEngine;

/// <summary>
/// One scene object per type, reached through Instance. The object registers itself in Awake;
/// asked for earlier, Instance looks it up in the scene. A destroyed object compares equal to null,
/// so a restarted scene hands out its new one.
/// </summary>
public abstract class SingletonBehaviour<T> : MonoBehaviour where T : SingletonBehaviour<T>
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                // FindObjectOfType skips inactive objects, so an inactive singleton stays null
                // until its Awake runs.
                _instance = FindObjectOfType<T>();
            }

            return _instance;
        }
    }

    protected virtual void Awake()
    {
        // A second object of the same type takes over Instance; the first one is not destroyed.
        _instance = (T)this;
    }
}
