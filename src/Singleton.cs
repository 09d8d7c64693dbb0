/*
 * Generic base for MonoBehaviour singletons. A subclass T gets a static Instance that is found in
 * the scene or created on first access, then cached.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : Singleton<T> {
    private static T instance;

    public static T Instance {
        get {
            // When exactly one T exists, it is adopted and renamed. When there are several, all
            // are destroyed and a new one is made, just as when none exist. Only newly made
            // instances survive scene loads.
            if (Singleton<T>.instance == null) {
                T[] instances = FindObjectsOfType(typeof(T)) as T[];
                if (instances.Length != 0) {
                    if (instances.Length == 1) {
                        Singleton<T>.instance = instances [0];
                        Singleton<T>.instance.gameObject.name = typeof(T).Name;
                        return Singleton<T>.instance;
                    } else {
                        Debug.LogError ("Class " + typeof(T).Name + " exists multiple times in violation of singleton pattern. Destroying all copies");
                        foreach (T obj in instances) {
                            Destroy (obj.gameObject);
                        }
                    }
                }
                GameObject game = new GameObject (typeof(T).Name, typeof(T));
                Singleton<T>.instance = game.GetComponent<T> ();
                DontDestroyOnLoad (game);
            }
            return Singleton<T>.instance;
        }
        // The setter replaces the cache with no checks.
        set {
            Singleton<T>.instance = value;
        } 
    }
}
