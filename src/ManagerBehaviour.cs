using UnityEngine;

/// <summary>
/// Base of the game's managers: one instance, reached through Instance. The instance is the one found
/// in the loaded scenes, or, when there is none, a new object that is kept across scene loads.
/// </summary>
public class ManagerBehaviour<T> : MonoBehaviour where T : ManagerBehaviour<T>
{
	static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<T>();
				if (instance == null)
				{
					instance = new GameObject(typeof(T).Name).AddComponent<T>();
					DontDestroyOnLoad(instance.gameObject);
				}
			}
			return instance;
		}
	}
}
