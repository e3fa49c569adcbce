/*
 * Base clickable object that plays its AudioSource and raises Click on mouse-up-as-button;
 * subclasses hook into the virtual start, update and mouse-up steps.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Button : MonoBehaviour {

	public delegate void ClickHandler(Button button, Vector3 pointer);
	public event ClickHandler Click;

	void Start()
	{
		ButtonStart();
	}

	void Update()
	{
		ButtonUpdate();
	}

	void OnMouseUpAsButton()
	{
		ButtonMouseUp();
	}

	protected virtual void ButtonStart()
	{
		
	}

	protected virtual void ButtonUpdate()
	{
		
	}

	/// <summary>
	/// Reports the touch nearest the button, measured against the transform's x and y. The &lt;=
	/// check lets a later touch win a tie, and pointer stays zero when there are no touches.
	/// </summary>
	protected virtual void ButtonMouseUp()
	{
		Vector3 pointer = Vector3.zero;
		float closestDistance = float.MaxValue;

		//take the touch closest to the button
		foreach( Touch touch in Input.touches )
		{
			Vector2 buttonPosition = Vector2.zero;
			buttonPosition.x = transform.position.x;
			buttonPosition.y = transform.position.y;

			Vector2 offset = touch.position - buttonPosition;
			float distance = offset.magnitude;

			if ( distance <= closestDistance )
			{
				pointer.x = touch.position.x;
				pointer.y = touch.position.y;
				closestDistance = distance;
			}
		}

		audio.Play();

		if (Click != null)
		{
			Click(this, pointer);
		}
	}
}
