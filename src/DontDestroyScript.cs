/*
 * Keeps one object named Audio across scene loads, destroying duplicates and, in the editor,
 * itself.
 */
using UnityEngine;

public class DontDestroyScript : MonoBehaviour {

	public static bool notFirst;
	void Start () {
		if(GameObject.Find("Audio") != null || Application.isEditor)
		{
			Destroy(gameObject);
			return;
		}
		name = "Audio";
		DontDestroyOnLoad(gameObject);
	}
}
