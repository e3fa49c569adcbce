/*
 * Popup that scales in from a tenth of its size with an elastic ease over 1 second. It closes on
 * the first touch that begins after that second; earlier touches are ignored because m_finished is
 * still false.
 */
using UnityEngine;

public class Prompt : MonoBehaviour {

  private bool m_finished;

  private void Awake() {
    this.m_finished = false;
  }

  private void Start() {
    iTween.ScaleFrom(this.gameObject, iTween.Hash("scale", new Vector3(0.1f,0.1f,0.1f), "time", 1, "easetype", iTween.EaseType.easeOutElastic));
    Invoke("Finished", 1);
  }

  private void Update() {
    foreach (Touch t in Input.touches) {
      if (t.phase == TouchPhase.Began) { 
        Vector3 pos = Vector3.zero;
        pos.x = t.position.x;
        pos.y = t.position.y;
        OnPointerDown(pos);
      }
    }
  }

  private void OnPointerDown(Vector3 position) {
    if(this.m_finished) Destroy(this.gameObject);
  }

  private void Finished() {
    this.m_finished = true;
  }
}
