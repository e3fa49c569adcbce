/*
 * Places and aims a camera relative to game objects. Look and LookMotion put this transform behind
 * one object and turn it to face another. BeginLook stores a target that Update faces every frame
 * until StopLook clears it. KickMotion and StopMotion start and stop an iTween move on the main
 * camera, which may be a different object from this one.
 */
using System;
using UnityEngine;

public class CameraMotion : MonoBehaviour {

	public delegate void IntroFinishedHandler();
	public event IntroFinishedHandler IntroFinished;
	
	public float m_cameraDistance;
	public float m_cameraHeight;
	
	public Vector3 m_cameraKickDirection;
	
	[Range(0,1)]
	public float m_cameraKickZoom;
	
	protected Animator m_animator;
	protected int m_animLayer;
	protected int m_animIntro;
	
	protected GameObject m_target;
	
	// Use this for initialization
	void Start () {	
		m_animator = GetComponent<Animator>();
		
		m_animLayer = Animator.StringToHash("Base Layer");
		m_animIntro = Animator.StringToHash("Camera Intro");
	}
	
	// Update is called once per frame
	void Update () {	
		if(m_target != null) {
			transform.LookAt(m_target.transform);
		}
	}
	
	public void KickMotion(GameObject target) {
		// The distance to the target in world units is also used as a time: a distance of 20 with
		// m_cameraKickZoom 0.5 gives a 10 second move.
		Vector3 v = target.transform.position - Camera.main.transform.position;		
		float timeToTarget = v.magnitude;
		
		Vector3 position = Camera.main.transform.position;		
		
		// The direction is forward plus the kick direction turned into camera space, and it is not
		// normalized, so its length also scales the move. With zoom 0 the camera does not move.
		position +=  (Camera.main.transform.forward + Camera.main.transform.TransformDirection(m_cameraKickDirection)) * (timeToTarget * m_cameraKickZoom);
		
		iTween.MoveTo(Camera.main.gameObject,iTween.Hash("position",position,"time",timeToTarget * m_cameraKickZoom,"easetype",iTween.EaseType.easeOutExpo));
	}
	

	
	public void BeginLook(GameObject target) {
		m_target = target;
	}
	
	public void StopLook() {
		m_target = null;
	}
	
	public void Look(GameObject from, GameObject target) {
		if(from == null || target == null) {
			return;
		} 
	
		// If both objects are at the same position, the normalized direction is zero and the
		// camera sits straight above from, m_cameraHeight higher.
		Vector3 direction = (target.transform.position - from.transform.position).normalized;
	
		Vector3 position = from.transform.position;
		position = position + (-direction * m_cameraDistance);
		
		// The height replaces the y of the offset point. From (0,0,0) toward a target at (0,0,10),
		// with distance 5 and height 2, the camera goes to (0,2,-5).
		position.y = from.transform.position.y + m_cameraHeight;
	
		transform.position = position;
	
		transform.LookAt(target.transform);
	}
	
	
	public void LookMotion(GameObject from, GameObject target) {
		if(from == null || target == null) {
			return;
		} 
	
		Vector3 direction = (target.transform.position - from.transform.position).normalized;
	
		Vector3 position = from.transform.position;
		position = position + (-direction * m_cameraDistance);
		
		position.y = from.transform.position.y + m_cameraHeight;
	
		transform.position = position;
	
		transform.LookAt(target.transform);
	}
	
	public void IntroMotion() {
	}
	
	public void StopMotion() {		
		iTween.Stop(Camera.main.gameObject);
	}
	
	protected void IntroFinishedEVT() {
		if(IntroFinished != null) {
			IntroFinished();
		}
	}
}
