/*
 * Base for one-per-type components: the first Awake sets the static Instance, and any later
 * instance logs an error and destroys its whole GameObject.
 */
using UnityEngine;

public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T> {
    public static T Instance { get; private set; }
    public bool dontDestoryOnLoad = false;

    // Use this for initialization
	protected virtual void Awake() {
        if (Instance == null) {
            Instance = (T)this;
        } else {
            Debug.LogError("Got a second instance of the class " + GetType());
            Destroy(gameObject);
        }

        if (dontDestoryOnLoad) {
            DontDestroyOnLoad(gameObject);
        }

	}
}
