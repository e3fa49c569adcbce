/*
 * Forwards Unity's collision and trigger messages for this object's collider as C# events, so
 * other components can subscribe without sitting on the same object. Trigger events also pass this
 * collider, so one handler can tell several sources apart. A message with no subscribers is
 * dropped.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class ColliderEvents : MonoBehaviour {

	public delegate void CollisionHandler(Collision collision);	
	public delegate void TriggerHandler(Collider me, Collider other);
	
	public event CollisionHandler CollisionEnter;
	public event CollisionHandler CollisionExit;
	public event CollisionHandler CollisionStay;
	public event TriggerHandler TriggerEnter;
	public event TriggerHandler TriggerExit;
	public event TriggerHandler TriggerStay;

	void OnTriggerEnter(Collider other) {
		if(TriggerEnter != null) {
			TriggerEnter(collider, other);
		}
	}
	
	void OnTriggerExit(Collider other) {
		if(TriggerExit != null) {
			TriggerExit(collider, other);
		}
	}
	
	void OnTriggerStay(Collider other) {
		if(TriggerStay != null) {
			TriggerStay(collider, other);
		}
	}
	
	void OnCollisionEnter(Collision collision) {
		if(CollisionEnter != null) {
			CollisionEnter(collision);
		}
	}
	
	void OnCollisionExit(Collision collision) {
		if(CollisionExit != null) {
			CollisionExit(collision);
		}
	}
	
	void OnCollisionStay(Collision collision) {
		if(CollisionStay != null) {
			CollisionStay(collision);
		}
	}
}
