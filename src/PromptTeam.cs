/*
 * Scales a prompt in from a tenth of its size over one second, then destroys it on the next touch
 * that begins anywhere on screen. Touches before the delayed Finished call are ignored.
 */
using UnityEngine;

public class PromptTeam : MonoBehaviour {

	private bool m_finished;

	void Awake() {
		m_finished = false;
	}
	
	void Start () {
		iTween.ScaleFrom(gameObject,iTween.Hash("scale",new Vector3(0.1f,0.1f,0.1f),"time",1,"easetype",iTween.EaseType.easeOutElastic));
		// Invoke looks up Finished by name, so renaming that method means the prompt never closes.
		Invoke("Finished",1f);
	}

	// Update is called once per frame
	void Update () {
		foreach(Touch t in Input.touches) {
			if(t.phase == TouchPhase.Began) {
								
				Vector3 p = Vector3.zero;
				p.x = t.position.x;
				p.y = t.position.y;
				OnPointerDown(p);
			}
		}
	
	}

	private void OnPointerDown(Vector3 position) {
		if(m_finished) {
			Destroy(gameObject);
		}
	}

	private void Finished() {
		m_finished = true;
	}

}
