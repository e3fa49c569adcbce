/*
 * Moves its transform each frame with a simple velocity, acceleration and drag integration on
 * Time.unscaledDeltaTime, so motion ignores Time.timeScale. It registers with
 * UnscaledPhysicsController.instance at Start, and unregisters when destroyed or when collision is
 * disabled. CheckCollision picks a 3D sphere or 2D circle test by Is3D and returns contacts with
 * the other objects in the given list. The Send methods forward an UnscaledCollision to this
 * GameObject's components as OnUnscaledCollisionEnter, Stay or Exit messages.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnscaledPhysicsObject : MonoBehaviour
{
	[SerializeField]private bool is3D=true;	//to know whether check for 2d or 3d colliders

	
	[SerializeField]private Vector3 _velocity;	
	public bool Is3D{
		get{
			return is3D;
		}
		set{
			is3D=value;
		}
	}
	public Vector3 velocity { 
		get{ 
			return _velocity; 
		} 
		set { 
			_velocity = value; 
		} 
	}

	[SerializeField]private Vector3 _acceleration;
	public Vector3 acceleration {
		get{ 
			return _acceleration; 
		} 
		set { 
			_acceleration = value; 
		} 
	}
	
	[SerializeField]private float _drag;
	public float drag {
		get{ 
			return _drag; 
		} 
		set { 
			_drag = value; 
		} 
	}
	
	[SerializeField]private Vector3 _localVelocity;
	public Vector3 localVelocity{
		get{ 
			return _localVelocity; 
		} 
		set { 
			_localVelocity = value; 
		} 
	}
	
	[SerializeField]public float physicsStep= 0.02f;
	private bool isKinematic;
	
	/// <summary>
	/// Runs after the serialized values are loaded, so the inspector's velocity, acceleration and
	/// drag are reset to zero here.
	/// </summary>
	void Awake(){
		isKinematic=false;
		_velocity= Vector3.zero;
		_drag=0;
		_acceleration= Vector3.zero;
	}
	
	/// <summary>
	/// Velocity is cleared again, so a value set between Awake and Start is lost. Registration only
	/// happens if the controller instance exists at this point.
	/// </summary>
	void Start () 
	{
		_velocity= Vector3.zero;
		if(UnscaledPhysicsController.instance)
		{
			UnscaledPhysicsController.instance.AddPhysicsObject(this);
		}
	}
	
	void Update(){
		UpdateUnscaledPhysics();
	}
	
	/// <summary>
	/// Explicit Euler step: drag acts on the already accelerated velocity, and position uses the
	/// result. Example: velocity (10,0,0), drag 0.5, dt 0.02 and no acceleration gives velocity 9.9
	/// and a move of 0.198.
	/// </summary>
	private void UpdateUnscaledPhysics (){
		//accelerate
		_velocity+= _acceleration*Time.unscaledDeltaTime;
		
		//apply drag
		_velocity+= (-_velocity*_drag*Time.unscaledDeltaTime);
		
		//increment position
		transform.position+= velocity*Time.unscaledDeltaTime;
		
	}
	
	
	void OnDrawGizmos(){
		// Radius is scaled by lossyScale.x only, matching the collision tests.
		if(collider && collider is SphereCollider){
			SphereCollider sphereCollider= (SphereCollider)collider;

			float r=sphereCollider.radius*transform.lossyScale.x;
			Gizmos.DrawWireSphere(sphereCollider.transform.TransformPoint(sphereCollider.center),r);
		}
	}
	
	/// <summary>
	/// Passing true removes the object from the controller and marks it kinematic, which makes the
	/// collision checks return nothing. Passing false re-adds it while the object still exists; a
	/// destroyed object fails the implicit bool test.
	/// </summary>
	public void SetCollisionDisabled(bool value){
		//enable kind only
		if(!value && this){
			UnscaledPhysicsController.instance.AddPhysicsObject(this);
		}else{
			UnscaledPhysicsController.instance.RemovePhysicsObject(this);
		}
		
		isKinematic= value;
	}
	
	void OnDestroy(){
		if(UnscaledPhysicsController.instance){
			UnscaledPhysicsController.instance.RemovePhysicsObject(this);
		}
	}
	
	/// <summary>
	/// Only a non-kinematic sphere collider takes part. For each other object whose bounds box
	/// overlaps this sphere's bounds box, a short ray tests whether that collider's surface
	/// actually lies within the sphere, and any hit becomes a contact with the ray's hit point and
	/// normal.
	/// </summary>
	public List<UnscaledCollision> CheckCollision3D(List<UnscaledPhysicsObject> allPhysicsObjects){
		
		//collision list
		List<UnscaledCollision> collisionList= new List<UnscaledCollision>();
		
		
		if (collider is SphereCollider && !isKinematic)
		{
			SphereCollider mssc= (SphereCollider)collider;
			Vector3 mscenter= mssc.transform.TransformPoint(mssc.center);
			float r= mssc.radius*transform.lossyScale.x;
			
			//check collision with all other sphere colliders in scene
			foreach(UnscaledPhysicsObject physicsObj in allPhysicsObjects){
				Collider collid= physicsObj.collider;
				// The object's own collider is skipped, which lets callers pass the full list
				// including this object.
				if(collid!=collider)
				{
					if(mssc.bounds.Intersects(collid.bounds))
					{
						//get physics object
						UnscaledPhysicsObject uPhysicsObject= collid.GetComponent<UnscaledPhysicsObject>();
						if(uPhysicsObject){
							if (collid is SphereCollider)
							{
								//ray intersection check
								Vector3 normal= collid.transform.position-transform.position;
								normal= normal.normalized;
								// The ray starts on the sphere's far edge and runs the full
								// diameter. With r 0.5 and centre (0,0,0), it spans -0.5 to 0.5 on
								// the axis toward the other body, so it only hits a surface inside
								// the sphere.
								Ray ray = new Ray(mscenter-normal*r,normal);
								// When both centres coincide, the normalized direction is zero and
								// no contact is recorded.
								if(ray.direction!=Vector3.zero)
								{
									RaycastHit hit;
									if(collid.Raycast(ray,out hit,r*2)){
										collisionList.Add(new UnscaledCollision(hit.point,hit.normal,uPhysicsObject,this));
									}
								}
							}
							else if(collid is BoxCollider){
								
							    // Aims at the box's closest point. If the sphere centre is inside
							    // the box, that point is the centre itself, the direction is zero,
							    // and the fallback contact uses the closest point with an
							    // unnormalized normal pointing from the box's position to it.
							    Vector3 closestPointOnBounds =collid.ClosestPointOnBounds(mscenter);
								Vector3 normal= closestPointOnBounds-mscenter;
								normal= normal.normalized;
								Ray ray = new Ray(mscenter-normal*r,normal);
								if(ray.direction!=Vector3.zero)
								{
									RaycastHit hit;
									if(collid.Raycast(ray,out hit,r*2)){
										collisionList.Add(new UnscaledCollision(hit.point,hit.normal,uPhysicsObject,this));
									}
								}else{
									collisionList.Add(new UnscaledCollision(closestPointOnBounds,(closestPointOnBounds-collid.transform.position),uPhysicsObject,this));
								}
							}else{
								//capsule col more checks
							}
						}
					}
				}
			}
		}
		
		return collisionList;
		
	}
	
	/// <summary>
	/// Works like the 3D test, but overlap also counts when the other collider's bounds contain
	/// this transform's position. Zero-direction and unmatched cases still add a fallback contact
	/// at this position, with the other object's forward vector as normal.
	/// </summary>
	public List<UnscaledCollision> CheckCollision2D(List<UnscaledPhysicsObject> allPhysicsObjects){
		
		//collision list
		List<UnscaledCollision> collisionList= new List<UnscaledCollision>();
		
		if (collider2D is CircleCollider2D && !isKinematic)
		{
			CircleCollider2D mssc= (CircleCollider2D)collider2D;
			Vector3 mscenter= mssc.transform.TransformPoint((Vector3)mssc.center);
			float r= mssc.radius*transform.lossyScale.x;
			
			//check collision with all other sphere colliders in scene
			foreach(UnscaledPhysicsObject physicsObj in allPhysicsObjects){
				
				Collider2D collid= physicsObj.collider2D;
				if(collid!=collider2D)
				{
					if(mssc.bounds.Intersects(collid.bounds)|| collid.bounds.Contains(mssc.transform.position))
					{
						//get physics object
						UnscaledPhysicsObject uPhysicsObject= collid.GetComponent<UnscaledPhysicsObject>();
						if(uPhysicsObject){
							if (collid is CircleCollider2D)
							{						
								//ray intersection check
								Vector3 normal= collid.transform.position-transform.position;
								normal= normal.normalized;
								Ray ray = new Ray(mscenter-normal*r,normal);
								
								
								
								if(ray.direction!=Vector3.zero)
								{
									// The mask limits the cast to the other collider's layer.
									// Since other colliders on that layer can be hit too, results
									// are filtered down to the wanted collider.
									RaycastHit2D[] hits = Physics2D.RaycastAll((Vector2)ray.origin, (Vector2)ray.direction,r*2,1<<collid.gameObject.layer);
									foreach(RaycastHit2D hit in hits){
										//check this is the collider hit :S
										if(hit.collider == collid){
											collisionList.Add(new UnscaledCollision(hit.point,hit.normal,uPhysicsObject,this));
											break;
										}
									}	
								}else{
									//ray lenght is null when spheres are at the same position, forward used for now
									collisionList.Add(new UnscaledCollision(transform.position,(collid.transform.forward),uPhysicsObject,this));
								}
							}
							else if(collid is BoxCollider2D){
								
								Vector3 normal= Vector3.right;
								Ray ray = new Ray(mscenter-normal*r,normal);

								bool completedTask= false;
								
								if(ray.direction!=Vector3.zero){
									// Directions are tried in the order right, down, left, up, each
									// from the opposite side of the circle. The loop stops at the
									// first ray that hits this box from outside; a ray that starts
									// inside it hits at distance 0 and is passed over.
									for (int i=0; i<4 && !completedTask;i++){
										RaycastHit2D[] hits = Physics2D.RaycastAll((Vector2)ray.origin, (Vector2)ray.direction,r*2,1<<collid.gameObject.layer);
										foreach(RaycastHit2D hit in hits){
											//check this is the collider hit :S
											if(hit.collider == collid && hit.distance>0){
												collisionList.Add(new UnscaledCollision(hit.point,hit.normal,uPhysicsObject,this));
												completedTask= true;
												break;
											}
										}
										// Each pass sets the next direction and recomputes the
										// origin on the opposite side of the circle; after the
										// fourth pass no new direction is set, and the count ends
										// the loop.
										if(i==0){
											ray.direction= Vector3.down;
										}else if(i==1){
											ray.direction= Vector3.left;
										}else if( i==2){
											ray.direction= Vector3.up;
										}
										ray.origin= mscenter-ray.direction*r;
									}
									if(!completedTask){
										//no ray hit the box, forward used for now
										collisionList.Add(new UnscaledCollision(transform.position,(collid.transform.forward),uPhysicsObject,this));
									}
								}else{
									collisionList.Add(new UnscaledCollision(transform.position,(collid.transform.forward),uPhysicsObject,this));
								}
							}else{
								// Colliders other than circles and boxes always get the fallback
								// contact once their bounds overlap.
								collisionList.Add(new UnscaledCollision(transform.position,(collid.transform.forward),uPhysicsObject,this));
							}
						}
					}
				}
			}
		}
				
		return collisionList;
		
	}
	
	public List<UnscaledCollision> CheckCollision(List<UnscaledPhysicsObject> allPhysicsObjects){
		if(is3D){
			return CheckCollision3D(allPhysicsObjects);
		}else{
			return CheckCollision2D(allPhysicsObjects);
		}
	}
	
	public void SendUnscaledCollisionEnter(UnscaledCollision collision)
	{
		// DontRequireReceiver avoids an error when no component on the GameObject handles the
		// message.
		gameObject.SendMessage("OnUnscaledCollisionEnter", collision,SendMessageOptions.DontRequireReceiver);
	}
	public void SendUnscaledCollisionStay(UnscaledCollision collision)
	{
		gameObject.SendMessage("OnUnscaledCollisionStay", collision,SendMessageOptions.DontRequireReceiver);
	}
	public void SendUnscaledCollisionExit(UnscaledCollision collision)
	{
		gameObject.SendMessage("OnUnscaledCollisionExit", collision,SendMessageOptions.DontRequireReceiver);
	}
}
