using UnityEngine;

[RequireComponent(typeof(Camera))]
public class FitViewport : MonoBehaviour {
	
	[SerializeField]private float virtualAspectRatio;
	[SerializeField]private ScaleMode scaleMode;

	/// <summary>
	/// Runs once in Awake; later screen size changes are not followed.
	/// </summary>
	void Awake () {
		
		float device_asp= ((float)Screen.width)/((float)Screen.height);
		
		if(this.camera.isOrthoGraphic){
			switch(scaleMode){
			case ScaleMode.ScaleAndCrop://scale camera always
				// With virtual 1.5 on a 1.333 device, size is multiplied by 1.125, widening the
				// view so the virtual width fits.
				this.camera.orthographicSize*= (virtualAspectRatio/device_asp);
				break;
			// Only devices narrower than the virtual aspect are enlarged; wider ones keep the
			// authored size.
			case ScaleMode.ScaleToFit://scale only for devices with less aspect ratio than virtual aspect ratio
				if(virtualAspectRatio>device_asp)
				{
					this.camera.orthographicSize*= (virtualAspectRatio/device_asp);
				}
				break;
			case ScaleMode.StretchToFill://just set viewport
				// Forcing the aspect stretches the image instead of cropping it.
				this.camera.aspect = virtualAspectRatio;
				break;
			}
		}else{
			switch(scaleMode){
			case ScaleMode.ScaleAndCrop://scale camera always
				this.camera.fieldOfView*= (virtualAspectRatio/device_asp);
				break;
			case ScaleMode.ScaleToFit://scale only for devices with less aspect ratio than virtual aspect ratio
				if(virtualAspectRatio>device_asp)
				{
					this.camera.fieldOfView*= (virtualAspectRatio/device_asp);
				}
				break;
			case ScaleMode.StretchToFill://just set viewport
				this.camera.aspect= virtualAspectRatio;
				break;
			}
		}
	}
}
