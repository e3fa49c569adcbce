/*
 * Once at Start, shrinks and centres the camera viewport to keep m_aspectRatio: bars go top and
 * bottom on narrower screens, and at the sides otherwise.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class AspectRatio : MonoBehaviour {
	
	[SerializeField]private float m_aspectRatio;
	
	void Start () {
		if(this.camera.aspect < m_aspectRatio){
			this.camera.rect= new Rect(0,(1 - (this.camera.aspect/m_aspectRatio)) / 2,1,this.camera.aspect/m_aspectRatio);
		}else{
			this.camera.rect= new Rect((1 - (m_aspectRatio/this.camera.aspect)) / 2,0,m_aspectRatio/this.camera.aspect,1);
		}
	}	
}
