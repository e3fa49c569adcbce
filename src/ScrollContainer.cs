/*
 * Slides a container along x so that one of its child transforms lands where the container
 * started. The shown item changes by swipe or by a Next button. A touch inside m_touchArea starts
 * a drag, each move drags the container, and release picks the next, previous or same item from
 * the swipe length. DisplayObject tweens to the chosen item and records its index. Subclasses hook
 * in through ContainerStart and DisplayObject.
 */
using System;
using UnityEngine;


public class ScrollContainer : MonoBehaviour {

	public Button m_next;
	
	[Range(0,1)]
	public float m_minimunDrag;
	/// <summary>
	/// Given in screen fractions from 0 to 1 on each axis, because pointer positions are divided by
	/// the screen size before the test.
	/// </summary>
	public Rect  m_touchArea;

	public Transform m_default;
	public Transform[] m_objects;
	
	private Vector3 m_previousPointer;
	private Vector3 m_pointerDown;
	private Vector3 m_initialPosition;
	
	protected int m_selected;

    private bool m_dragging;
	
	public int SelectedIndex {
		get {
			return m_selected;
		}
		
		set {
			// Goes through the virtual DisplayObject, so an override runs here too. An index out
			// of range is ignored.
			DisplayObject(value);
		}
	}
	
	void Start () {
	    ContainerStart();
	}
	
	protected virtual void ContainerStart() {
		m_previousPointer = Vector3.zero;
		m_pointerDown     = Vector3.zero;
		m_selected		  = 0;
		m_dragging        = false;
		
		// Captured before the first DisplayObject call, because every item target is measured from
		// the container's starting position.
		m_initialPosition = transform.position;
	
		if(m_next != null) {
			m_next.Click += NextClick;
		}

		if(m_default != null) {
			DisplayObject(m_default);
		}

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
			// Measured from the last move position, not from the release point, and positive when
			// the finger went left. Down at 0.6 with the last move at 0.4 gives 0.2; with
			// m_minimunDrag at 0.15 that shows the next item, wrapping past the end to 0.
			float extead = m_pointerDown.x - m_previousPointer.x;
			
			if(extead >= m_minimunDrag) {
				// proximo
				if(m_selected + 1 >= m_objects.Length) {
					DisplayObject(0);
				}
				else {
					DisplayObject(m_selected + 1);
				}
				
			}else if(extead <= -m_minimunDrag) {
				// anterior
				if(m_selected - 1 < 0) {
					DisplayObject(m_objects.Length - 1);
				}
				else {
					DisplayObject(m_selected - 1);
				}
				
			}else { 
				// restaura
				DisplayObject(m_selected);
			}			
			m_dragging = false;
		}
	}
	
	private void OnPointerMove(Vector3 position) {        

		if(m_dragging) {
			position.x /= Screen.width;
			position.y /= Screen.height;
										
			Vector3 ex = transform.position;
	        // The container moves by the same number the pointer moved in screen fractions, so a
	        // drag across half the screen shifts it 0.5 along x.
	        ex.x += position.x - m_previousPointer.x;
		    transform.position = ex;
		
		    m_previousPointer = position;
	    }        
        
	}
	
	private void DisplayObject(Transform t) {
		if(t == null) {
			return;
		}
		
		// The scan continues after a match, so a transform listed twice ends on its last index.
		for(int idx=0;idx < m_objects.Length;idx++) {
			if(m_objects[idx] == t) {
				DisplayObject(idx);
			}
		}

	}

	protected virtual void DisplayObject(int index) {

		if(index >= 0 && index < m_objects.Length) {
	
			// With unit scale and no rotation, a child at local x 2 and a start at x 0 gives a
			// target x of -2, which puts that child at the start point.
			Vector3 v = m_initialPosition - m_objects[index].localPosition;
			iTween.MoveTo(gameObject,iTween.Hash("position",v,"time",0.25f,"easetype",iTween.EaseType.easeOutExpo));

			m_selected = index;		
		}
	}

	private void NextClick(Button button, Vector3 pointer) {
		if(m_selected + 1 >= m_objects.Length) {
			DisplayObject(0);
		}
		else {
			DisplayObject(m_selected + 1);
		}
	}
	
}
