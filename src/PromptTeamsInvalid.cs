/*
 * Pops a message in with an elastic scale over one second and removes it on a touch that begins
 * after that second. Finished is called by name through Invoke, so its name must stay as it is.
 */
using UnityEngine;

public class PromptTeamsInvalid : MonoBehaviour {

	private bool m_finished;
	
	void Awake() {
		m_finished = false;
	}
	
	void Start () {
		iTween.ScaleFrom(gameObject,iTween.Hash("scale",new Vector3(0.1f,0.1f,0.1f),"time",1,"easetype",iTween.EaseType.easeOutElastic));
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
