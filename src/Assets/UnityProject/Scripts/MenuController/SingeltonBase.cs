using UnityEngine;

// One manager of a kind: the one in the scene, else one made on first use and kept across scenes.
// A manager that a newly loaded scene brings takes the place of the one before it.
public class SingeltonBase<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<T> ();
				if (instance == null) {
					instance = new GameObject (typeof(T).Name).AddComponent<T> ();
					DontDestroyOnLoad (instance.gameObject);
				}
			}
			return instance;
		}
	}

	protected virtual void Awake ()
	{
		if (instance != null && instance != this)
			Destroy (instance.gameObject);
		instance = this as T;
	}
}
