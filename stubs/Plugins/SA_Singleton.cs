// Stand-in for Android Native's SA_Singleton<T>: `instance` finds the T in the scene or makes a GameObject
// named after T carrying it, kept across scene loads (DontDestroyOnLoad); made again once destroyed.
using UnityEngine;

public static class SA_Singleton<T> where T : MonoBehaviour
{
	private static T inst;

	public static T instance
	{
		get
		{
			if (inst == null) {
				inst = Object.FindObjectOfType<T>();
				if (inst == null) inst = new GameObject(typeof(T).Name).AddComponent<T>();
				Object.DontDestroyOnLoad(inst.gameObject);
			}
			return inst;
		}
	}
}
