using UnityEngine;
using System.Collections.Generic;
using Market;

/// <summary>
/// The ball: a swipe on the screen kicks it once toward its target, and the bend of the swipe
/// curves it while curving is enabled.
/// </summary>
public class DraggingPhysics : MonoBehaviour {

	public delegate void CollisionHandler(GameObject o, Collision collision);
	public delegate void KickHandler(GameObject o, Vector3 direction, float power);

	public event CollisionHandler CollisionEnter;
	public event CollisionHandler CollisionExit;
	public event KickHandler Kicked;

	// Upward travel, in screen heights, a swipe needs to kick
	[SerializeField]
	private float m_minDrag = 0.05f;
	// Shortest swipe time used to measure its speed, in seconds
	[SerializeField]
	private float m_minTime = 0.05f;
	// Power is m_power plus the swipe speed (screen heights per second) times m_powerPerSpeed, up to m_maxPower
	[SerializeField]
	private float m_power = 12.0f;
	[SerializeField]
	private float m_powerPerSpeed = 4.0f;
	[SerializeField]
	private float m_maxPower = 32.0f;
	// Sideways over forward travel of the kick for each unit of sideways over upward travel of the swipe
	[SerializeField]
	private float m_aim = 0.34f;
	// Upward over forward travel of the kick for each screen height of upward travel of the swipe
	[SerializeField]
	private float m_lift = 0.48f;
	// Sideways acceleration, in m/s per second, for each screen height of bend of the swipe
	[SerializeField]
	private float m_curve = 50.0f;

	private GameObject m_target = null;
	private bool m_dragEnabled = true;
	private bool m_curveEnabled = true;
	private bool m_shooted = false;

	private List<DragInfo> m_drag = new List<DragInfo> ();
	private int m_fingerId = -1;
	private float m_dragTime = 0.0f;
	private Vector3 m_curveForce = Vector3.zero;

	public GameObject Target
	{
		get
		{
			return m_target;
		}
		set
		{
			m_target = value;
		}
	}

	public bool DragEnabled
	{
		get
		{
			return m_dragEnabled;
		}
		set
		{
			m_dragEnabled = value;
		}
	}

	public bool CurveEnabled
	{
		get
		{
			return m_curveEnabled;
		}
		set
		{
			m_curveEnabled = value;
		}
	}

	public bool Shooted
	{
		get
		{
			return m_shooted;
		}
	}

	private void Update ()
	{
		if (!m_dragEnabled || m_shooted)
			return;

		if (m_drag.Count > 0)
			m_dragTime += Time.unscaledDeltaTime;

		foreach (Touch touch in Input.touches)
		{
			if (touch.phase == TouchPhase.Began)
			{
				m_fingerId = touch.fingerId;
				m_dragTime = 0.0f;
				m_drag.Clear ();
				AddDrag (touch);
			}
			else if (touch.fingerId == m_fingerId && m_drag.Count > 0)
			{
				AddDrag (touch);

				if (touch.phase == TouchPhase.Ended)
				{
					CurveInstance curve = MakeCurve ();
					if (curve != null)
					{
						Kick (curve);
					}
					m_drag.Clear ();
				}
			}
		}
	}

	private void FixedUpdate ()
	{
		if (m_shooted && m_curveEnabled)
		{
			rigidbody.velocity += m_curveForce * Time.fixedDeltaTime;
		}
	}

	private void OnCollisionEnter (Collision collision)
	{
		if (CollisionEnter != null)
		{
			CollisionEnter (gameObject, collision);
		}
	}

	private void OnCollisionExit (Collision collision)
	{
		if (CollisionExit != null)
		{
			CollisionExit (gameObject, collision);
		}
	}

	private void AddDrag (Touch touch)
	{
		Vector3 screenPosition = new Vector3 (touch.position.x, touch.position.y, 0.0f);
		m_drag.Add (new DragInfo (screenPosition, transform.position, Time.time, m_dragTime));
	}

	// Turns the swipe into the kick; null when the swipe is too short
	private CurveInstance MakeCurve ()
	{
		DragInfo start = m_drag [0];
		DragInfo final = m_drag [m_drag.Count - 1];

		// Swipe travel in screen heights
		Vector3 travel = (final.ScreenPosition - start.ScreenPosition) / Screen.height;
		if (travel.y < m_minDrag)
			return null;

		float time = Mathf.Max (final.ElapsedTime - start.ElapsedTime, m_minTime);
		float power = Mathf.Min (m_power + travel.magnitude / time * m_powerPerSpeed, m_maxPower);

		Vector3 forward = m_target.transform.position - transform.position;
		forward.y = 0.0f;
		forward.Normalize ();
		Vector3 right = new Vector3 (forward.z, 0.0f, -forward.x);

		Vector3 direction = (forward + right * (travel.x / travel.y * m_aim)).normalized;
		direction = (direction + Vector3.up * (travel.y * m_lift)).normalized;

		return new CurveInstance (direction, travel, power, time, start, final);
	}

	// Largest sideways deviation of the middle samples from the straight swipe, in screen heights
	// (positive to the right of it)
	private float Bend (CurveInstance curve)
	{
		Vector3 line = curve.Final.ScreenPosition - curve.Start.ScreenPosition;
		Vector3 side = new Vector3 (line.y, -line.x, 0.0f).normalized;

		float bend = 0.0f;
		for (int i = 1; i < m_drag.Count - 1; ++i)
		{
			float deviation = Vector3.Dot (m_drag [i].ScreenPosition - curve.Start.ScreenPosition, side);
			if (Mathf.Abs (deviation) > Mathf.Abs (bend))
			{
				bend = deviation;
			}
		}

		return bend / Screen.height;
	}

	private void Kick (CurveInstance curve)
	{
		float power = curve.Intensity;
		float curveForce = m_curve;

		PowerupTicket powerup = Store.GetInstance ().FindPowerup (PowerupIds.Power);
		if (Store.GetInstance ().IsEquipped (powerup))
			power *= powerup.Multiplier [0];

		powerup = Store.GetInstance ().FindPowerup (PowerupIds.Curve);
		if (Store.GetInstance ().IsEquipped (powerup))
			curveForce *= powerup.Multiplier [0];

		// The ball bends toward the inside of the swipe's arc
		Vector3 right = new Vector3 (curve.Direction.z, 0.0f, -curve.Direction.x).normalized;
		m_curveForce = right * (-Bend (curve) * curveForce);

		rigidbody.velocity = curve.Direction * power;
		m_shooted = true;

		if (Kicked != null)
		{
			Kicked (gameObject, curve.Direction, power);
		}
	}
}
