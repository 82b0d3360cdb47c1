using UnityEngine;

/// <summary>
/// A T Implemention of a singleton class, accessed with the static Instance property.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    /// <summary>
    /// The single static instance of this class.
    /// </summary>
    private static T instance;

    /// <summary>
    /// A convenient way to access the instance of this singleton class.
    /// </summary>
    public static T Instance
    {
        // Returns null before any instance has awoken or after it is destroyed.
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Called when the object awakens.
    /// </summary>
    protected virtual void Awake()
    {
        // The last object of this type to awake becomes the instance, replacing any earlier one.
        instance = GetComponent<T>();
    }

    /// <summary>
    /// Called when the singleton has been destroyed.
    /// </summary>
    protected virtual void OnDestroy()
    {
        if (instance == this) instance = null;
    }
}
