/*
 * The found or created instance is cached per T; Unity's == null also matches a destroyed
 * instance, so the next call searches again. Only an instance made here is kept across scene
 * loads.
 */
using UnityEngine;

//シーンに一つだけのコンポーネント。無ければ作ってシーンをまたいで残す
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour {
	private static T instance;

	public static T Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<T>();
				if (instance == null) {
					GameObject obj = new GameObject(typeof(T).Name);
					instance = obj.AddComponent<T>();
					DontDestroyOnLoad(obj);
				}
			}
			return instance;
		}
	}
}
