using UnityEngine;

/// <summary>
/// A contact between two unscaled physics objects, as seen from self.
/// </summary>
public class UnscaledCollision
{
	public Vector3 point;
	public Vector3 normal;
	public UnscaledPhysicsObject other;
	public UnscaledPhysicsObject self;

	public UnscaledCollision(Vector3 point, Vector3 normal, UnscaledPhysicsObject other, UnscaledPhysicsObject self)
	{
		this.point = point;
		this.normal = normal;
		this.other = other;
		this.self = self;
	}
}
