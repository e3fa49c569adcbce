/*
 * Keeps one Main object alive across scene loads and, at start, loads the PreLoading scene.
 */
using UnityEngine;

public class Main : MonoBehaviour {

	private static Main s_instance = null;

	public Main()
	{}

	void Awake () {
		if(s_instance == null)
		{
			s_instance = this;
			DontDestroyOnLoad (this.gameObject);
		}
		else
		{
			Destroy(this);
		}
	}

	void Start () {
		Application.LoadLevel("PreLoading");
	}
}
