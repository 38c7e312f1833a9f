/*
 * Pins a GUITexture to the viewport point (screenX, screenY) and centers it there, once at Start
 * and every frame while updateAlways is true.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GUIScreenFix : MonoBehaviour {
	public bool updateAlways;
	public float screenX=0.5f;
	public float screenY=0.5f;
	private GUITexture target;
	
	void Start () {
		target = guiTexture;		
		FixPosition();
	}
	
	
	
	void Update () {
		if(updateAlways){
			FixPosition();
		}
	}
	
	
	
	void FixPosition(){
		Vector3 pos = transform.position;
		pos.x = screenX;
		pos.y = screenY;
		target.transform.position = pos;
		
		Rect pixelInset = guiTexture.pixelInset;
		// A negative half-size offset centers the texture on its point; a width of 100 gives x =
		// -50.
		pixelInset.x = -pixelInset.width / 2;
		pixelInset.y = -pixelInset.height / 2;
		guiTexture.pixelInset = pixelInset;
	}
}
