/*
 * Gives each subclass a lazily found shared instance: while the cache is null, Instance searches
 * the scene with FindObjectOfType and stores the result.
 */
using UnityEngine;

public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected Singleton() { }

    private static T instance;

    public static T Instance

    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }

            return instance;
        }
    }
}
