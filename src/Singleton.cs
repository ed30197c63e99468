using UnityEngine;

/// <summary>
/// Lazy singleton: the first access searches the scene, which is slow, so the result is cached.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	protected static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (T)FindObjectOfType(typeof(T));
			}
			return instance;
		}
	}

	void OnDestroy ()
	{
		// Clears the cache so a later scene finds its new instance instead of a destroyed one.
		instance = null;
	}
}
