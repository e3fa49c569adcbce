/*
 * Shows a strip of team textures, shows a lock on teams not bought, and slides the strip so the
 * chosen team's texture lands where the strip started, with its name in a label. Start reads each
 * team's store ticket to set its lock and then shows m_defaultTeam. After that, swipes and the
 * Next button change the team through DisplayTeam(int), the only place m_selected changes after
 * Start.
 */
using System;
using UnityEngine;
using Market;

/// <summary>
/// One Inspector entry tying a team id to the texture that shows it and the name displayed when it
/// is selected.
/// </summary>
[Serializable]
public class GUITeam {
		
	public TeamIds m_teamId;
	public GUITexture m_texture;
	public string m_name;
	
	public GUITeam(TeamIds id, GUITexture texture, string name) {
		m_teamId  = id;
		m_texture = texture;
		m_name    = name;
	}
}

public class TeamDisplay : MonoBehaviour {
	
	public GUIText m_name;
	public Button m_next;
	
	[Range(0,1)]
	public float m_minimunDrag;
	public Rect  m_touchArea;
	
	public TeamIds m_defaultTeam;
	public GUITeam[] m_teams;

	private Vector3 m_previousPointer;
	private Vector3 m_pointerDown;
	private Vector3 m_initialPosition;
	
	private int m_selected;
	private bool m_dragging;
	
	
	/// <summary>
	/// Reads m_teams[m_selected], so at least one team is needed. Until a team is found, it reports
	/// the first entry.
	/// </summary>
	public TeamIds TeamSelected { 
		get {
			return m_teams[m_selected].m_teamId;
		}
	}
	
	// Use this for initialization
	void Start () {
		m_previousPointer = Vector3.zero;
		m_pointerDown     = Vector3.zero;
		m_selected		  = 0;
		m_dragging        = false;

		m_initialPosition = transform.position;
		
		// bloqueamos os time que não possui
		foreach(GUITeam team in m_teams) { 
			TeamTicket ticket = Store.GetInstance().FindTeam(team.m_teamId);
			GUITexture texture = team.m_texture;
			// Looks for a child named "lock". A texture without one is left unchanged.
			Transform t = texture.transform.FindChild("lock");
			if(t != null) {				
				GameObject locker = t.gameObject;
				if(locker != null) {
					// The lock shows unless the store has a ticket for the team and that ticket is
					// bought. A missing ticket counts as not bought.
					if(ticket != null) {
						if(ticket.IsBought()) {
							locker.SetActive(false);
						}
						else {
							locker.SetActive(true);
						}
					}
					else {
						locker.SetActive(true);
					}
				}
			}
		}
		
		if(m_next != null) {
			m_next.Click += NextClick;
		}
		
		// Runs after m_initialPosition is set, because every target is measured from it. If
		// m_defaultTeam is not in m_teams, the strip stays in place and index 0 stays selected.
		DisplayTeam(m_defaultTeam);
		
	}
	
	// Update is called once per frame
	void Update () {
		foreach(Touch t in Input.touches) {
			if(t.phase == TouchPhase.Began) {
				OnPointerDown(new Vector3(t.position.x,t.position.y,0));
			}
			if(t.phase == TouchPhase.Ended) {
				OnPointerUp(new Vector3(t.position.x,t.position.y,0));
			}
			if(t.phase == TouchPhase.Moved) {
				OnPointerMove(new Vector3(t.position.x,t.position.y,0));
			}

		}
	}
	
	private void OnPointerDown(Vector3 position) {
		position.x /= Screen.width;
		position.y /= Screen.height;
		
	   	if(m_touchArea.Contains(position)) {
			m_pointerDown = position;
			
			m_previousPointer = m_pointerDown;
			
			m_dragging = true;
		}
	}
	
	private void OnPointerUp(Vector3 position) {
	
	    if(m_dragging) {		
			// Positive when the last move ended left of the press, for example 0.7 to 0.5 gives
			// 0.2. At least m_minimunDrag goes forward, wrapping to 0. At most its negative goes
			// back, wrapping to the last team. Anything in between snaps back.
			float extead = m_pointerDown.x - m_previousPointer.x;
			if(extead >= m_minimunDrag) {
				// proximo
				if(m_selected + 1 >= m_teams.Length) {
					DisplayTeam(0);
				}
				else {
					DisplayTeam(m_selected + 1);
				}
				
			}else if(extead <= -m_minimunDrag) {
				// anterior
				if(m_selected - 1 < 0) {
					DisplayTeam(m_teams.Length - 1);	
				}
				else {
					DisplayTeam(m_selected - 1);
				}
				
			}else { 
				// restaura
				DisplayTeam(m_selected);
			}			
			m_dragging = false;
		}
	}
	
	private void OnPointerMove(Vector3 position) {        

		if(m_dragging) {
			position.x /= Screen.width;
			position.y /= Screen.height;
						
			Vector3 ex = transform.position;
	        ex.x += position.x - m_previousPointer.x;
		    transform.position = ex;
		
		    m_previousPointer = position;
	    }        
        
	}
	
	private void DisplayTeam(TeamIds id) {
		
		for(int idx=0;idx < m_teams.Length;idx++) {
			if(m_teams[idx].m_teamId == id) {
				// The scan does not stop at a match, so if an id is listed twice the later entry
				// is shown.
				DisplayTeam(idx);
			}
		}
		
	}
	
	private void DisplayTeam(int index) {
		if(index >= 0 && index < m_teams.Length) {
		
			GUITeam team = m_teams[index];
			
			// The strip's new world position is its start minus the texture's local offset, so
			// that texture appears where the strip began.
			Vector3 v = m_initialPosition - team.m_texture.transform.localPosition;
			iTween.MoveTo(gameObject,iTween.Hash("position",v,"time",0.25f,"easetype",iTween.EaseType.easeOutExpo));
			if(m_name != null) {
				m_name.text = team.m_name;
			}
			m_selected = index;
		}
	}
	
	private void NextClick(Button button, Vector3 pointer) {
		if(m_selected + 1 >= m_teams.Length) {
			DisplayTeam(0);
		}
		else {
			DisplayTeam(m_selected + 1);
		}
	}
}
