/*
 * Shows one button of a list at a time and cycles through them. Start subscribes to every button
 * and shows the first one if none is shown yet. A click on a listed button moves to the next one
 * when click toggling is on, and Click is raised either way. Every change goes through
 * Toggle(Button), which raises Toggled with the previous and the new button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ToggleButton : MonoBehaviour {
	 		
	[SerializeField]
	private List<Button> m_objects;
	
	private int m_selected = -1;
	private bool m_clickToggleEnabled;
	
	public event ClickHandler Click;
	public event ToggleHandler Toggled;
	
	public delegate void ClickHandler(ToggleButton toggle, Button button, Vector3 pointer);
	public delegate void ToggleHandler(ToggleButton toggle, Button previous, Button next);

	public int CurrentIndex {
		get {
			return m_selected;
		}
	}
	
	public Button Current {
		get {
			// Null until the first toggle; with an empty list, Start leaves it null.
			if(CurrentIndex > -1) {
				return m_objects[CurrentIndex];
			}
			return null;
		}
	}
	
	public bool ClickToggleEnabled {
		get {
			return m_clickToggleEnabled;
		}
		
		set {
			m_clickToggleEnabled = value;
		}
		
	}
	
	void Awake() {
		m_clickToggleEnabled = true;
	}
	
	void Start() {
		foreach(Button button in m_objects) {
			button.Click += ButtonClick;
		}
		
		if(Current == null) {
			Toggle(0);
		}
		
		
	}
	
	protected virtual void ButtonClick(Button button, Vector3 pointer) {
		if(m_clickToggleEnabled) {
			foreach(Button o in m_objects) {
				// Advances once for each time the clicked button appears in the list.
				if(button == o) {
					Toggle();
				}
			}
			
		}
		if(Click != null) {
			Click(this,button,pointer);
		}
	}

	public void Toggle() {
		// Wraps around: with 3 buttons, index 2 goes to 0, and the starting -1 also goes to 0.
		if(m_selected + 1 >= m_objects.Count) {
			m_selected = 0;
		}else {
			m_selected++;
		}
		Toggle(m_selected);
	}
	
	public void Toggle(int index) {
		if(index < 0 || index >= m_objects.Count) {
			return;
		}
		Toggle(m_objects[index]);
	}
	
	public void Toggle(Button obj) {
		Button previous = Current;
		for(int index=0;index < m_objects.Count;index++) {
			// A button that is not in the list hides all of them and leaves the index unchanged.
			// Toggled still fires in that case.
			if(m_objects[index] != obj) {
				m_objects[index].gameObject.SetActive(false);
			}else {
				m_objects[index].gameObject.SetActive(true);
				m_selected = index;
			}
		}
		if(Toggled != null) {
			Toggled(this,previous,Current);
		}
	}
	
}
