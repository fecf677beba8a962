using UnityEngine;

public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected Singleton() { }

    private static T instance;

    public static T Instance

    {
        get
        {
            if (Singleton<T>.instance == null)
            {
                Singleton<T>.instance = FindObjectOfType<T>();
            }

            return Singleton<T>.instance;
        }
    }
}
