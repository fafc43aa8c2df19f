using UnityEngine;

/// <summary>
/// One instance of T for the whole game: the one the scene holds, or else one made on a new
/// GameObject named after T that is kept across scene loads.
/// </summary>
public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T I
	{
		get { return Instance; }
	}

	public static T Instance
	{
		get
		{
			// A destroyed instance compares equal to null, so a new scene finds or makes a fresh one.
			if (instance == null)
			{
				instance = (T)Object.FindObjectOfType(typeof(T));
				if (instance == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					instance = go.AddComponent<T>();
					DontDestroyOnLoad(go);
				}
			}
			return instance;
		}
	}
}
