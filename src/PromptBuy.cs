/*
 * Has the same pop-in and touch-to-close behaviour as Prompt, plus a Product label that the store
 * sets to the bought ticket's name right after instantiating it.
 */
using UnityEngine;

public class PromptBuy : MonoBehaviour {

  [SerializeField]
  private GUIText m_product;

  public GUIText Product {
    get { return m_product; }
  }

  private bool m_finished;

  private void Awake() {
    this.m_finished = false;
  }

  /// <summary>
  /// Finished runs after 1 second, matching the 1-second scale tween, so a tap during the animation
  /// cannot close the prompt.
  /// </summary>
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
