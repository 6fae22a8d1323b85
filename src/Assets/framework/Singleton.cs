using UnityEngine;

/// <summary>Behaviour singleton: Instance is the instance that last woke up.</summary>
public class SingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	public static T Instance { get; private set; }

	protected virtual void Awake()
	{
		Instance = this as T;
	}
}

/// <summary>Behaviour singleton created on first use when the scene has none.</summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType<T>();
			if (instance == null)
			{
				var go = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(go);
				instance = go.AddComponent<T>();
			}
			return instance;
		}
	}
}
