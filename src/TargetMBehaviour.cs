using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Game with targets: every kick spawns targets from the spawners, and each target the ball hits
/// counts once for that kick.
/// </summary>
public class TargetMBehaviour : Game {

	public TargetSpawner[] m_targetSpawners = new TargetSpawner[0];

	// Targets of this kick
	protected List<Target> m_targets = new List<Target> ();
	// Targets hit in this kick
	protected List<Target> m_targetHits = new List<Target> ();

	protected bool WasTargetHit()
	{
		return m_targetHits.Count > 0;
	}

	protected override void SpawnKick ()
	{
		base.SpawnKick ();

		foreach (TargetSpawner spawner in m_targetSpawners)
		{
			Target[] targets = spawner.Spawn ();
			if (targets != null)
			{
				foreach (Target target in targets)
				{
					if (target != null)
					{
						target.CollisionEnter += TargetCollisionEnter;
						m_targets.Add (target);
					}
				}
			}
		}

		if (m_targetSpawners.Length > 0 && m_hud != null)
			m_hud.DisplayTarget (m_targetHits.Count);
	}

	protected override void DestroyKick ()
	{
		base.DestroyKick ();

		foreach (Target target in m_targets)
		{
			Destroy (target.gameObject);
		}
		m_targets.Clear ();
		m_targetHits.Clear ();
	}

	// Called on every trigger of a target; passes on only the first one of each target
	private void TargetCollisionEnter(Target target, TargetBonus bonus, Collider other)
	{
		if (!m_targetHits.Contains (target))
		{
			m_targetHits.Add (target);
			TargetCollisionEnter_Once (bonus, other);
		}
	}

	// Called once per target hit in a kick
	protected virtual void TargetCollisionEnter_Once(TargetBonus bonus, Collider other)
	{
		if (m_hud != null)
			m_hud.DisplayTarget (m_targetHits.Count);
	}
}
