/*
 * Start loads whichever scene nexet_secne names, so set it before this scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

//loadingシーン：次のシーンを読み込む
public class Loading : MonoBehaviour {
	public static string nexet_secne = "Main";

	void Start () {
		SceneManager.LoadScene(nexet_secne);
	}
}
