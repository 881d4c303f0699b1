// Stand-in for the analytics kit's MonoSingleton: Instance is the one live T in the scene, created on first use.
using UnityEngine;

namespace Analytics
{
	public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T instance;

		public static T Instance
		{
			get
			{
				if (instance == null)
					instance = Object.FindObjectOfType<T>();
				if (instance == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					Object.DontDestroyOnLoad(go);
					instance = go.AddComponent<T>();
				}
				return instance;
			}
		}
	}
}
