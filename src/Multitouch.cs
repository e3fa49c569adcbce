/*
 * Holds plain data for pointer gestures. DragInfo is one pointer sample with a screen position, a
 * world position and two times. CurveInstance describes a gesture by direction, relative
 * direction, intensity and time, along with its first and last samples. Neither type reads input;
 * callers fill them through constructors and setters.
 */
using UnityEngine;

public class DragInfo {
	
	private Vector3 m_screenPosition;
	private Vector3 m_worldPosition;
	private float m_elapsedTime;
	private float m_realTime;
	

	public DragInfo (Vector3 screenPosition, Vector3 worldPosition, float time, float elapsedTime)
	{
		m_worldPosition = worldPosition;
		m_screenPosition = screenPosition;
		m_realTime = time;
		m_elapsedTime = elapsedTime;
	}
	
	public Vector3 ScreenPosition {
		get {return m_screenPosition;}
		set {m_screenPosition = value;}
	}
	
	public Vector3 WorldPosition {
		get {return m_worldPosition;}
		set {m_worldPosition = value;}
	}
	
	public float ElapsedTime {
		get {return m_elapsedTime;}
		set {m_elapsedTime = value;}
	}
	
	public float RealTime {
		get {return m_realTime;}
		set {m_realTime = value;}
	}

	/// <summary>
	/// Positions are compared with Unity's Vector3 ==, which allows tiny differences, while the two
	/// times must match exactly.
	/// </summary>
	public override bool Equals (object obj)
	{
		DragInfo info = obj as DragInfo;
		if(info == null) {
			return false;
		}
		
		if(m_screenPosition == info.ScreenPosition && m_worldPosition == info.WorldPosition && 
		   m_elapsedTime == info.ElapsedTime && m_realTime == info.RealTime)
		{
				return true;
		}
		
		return false;
	}

	public override int GetHashCode ()
	{
		// Only the times, which Equals compares exactly, so equal samples share a hash.
		return m_elapsedTime.GetHashCode () ^ m_realTime.GetHashCode ();
	}
	
}

class CurveInstance {

	private Vector3 m_relativeDirection;
	private Vector3 m_direction;
	private float   m_intensity;
	private float   m_time;
	private DragInfo   m_start;
	private DragInfo   m_final;
	
	/// <summary>
	/// Relative direction keeps its default of zero, and both samples stay null until they are set.
	/// </summary>
	public CurveInstance() {	
		m_direction = Vector3.zero;
		m_intensity = 0;
		m_time = 0;
	}
	
	public CurveInstance(Vector3 direction, Vector3 relativeDirection, float intensity, float time, DragInfo start, DragInfo final) {
		m_relativeDirection = relativeDirection;
		m_direction = direction;
		m_intensity = intensity;
		m_time 	    = time;
		m_start = start;
		m_final = final;
	}
	
	public Vector3 RelativeDirection {
		get {return m_relativeDirection;}
		set {m_relativeDirection = value;}
	}
	
	public Vector3 Direction {
		get {return m_direction;}
		set {m_direction = value;}
	}
	
	public float Intensity {
		get {return m_intensity;}
		set {m_intensity = value;}		
	}
	
	public float Time {
		get {return m_time;}
		set {m_time = value;}
	}
	
	public DragInfo Start {
		get { return m_start; }
		set { m_start = value;}
	}
	
	public DragInfo Final {
		get {return m_final;}
		set {m_final = value;}
	}
	
	/// <summary>
	/// The vectors and numbers are copied, but the clone shares the same Start and Final DragInfo
	/// objects, so a change to a sample through one instance shows in the other.
	/// </summary>
	public virtual CurveInstance Clone() {
		return new CurveInstance(Direction,RelativeDirection,Intensity,Time,Start,Final);
	}
}
