/*
 * Forwards mouse-enter, under a configurable message name, and clicks to scripts on this object
 * and its parents, passing this object.
 */
using UnityEngine;

public class MouseOverMessage : MonoBehaviour
{
	public string message;

	void OnMouseEnter()
	{
		gameObject.SendMessageUpwards (message, gameObject);
	}

	void OnMouseDown()
	{
		gameObject.SendMessageUpwards ("OnMouseDownItem", gameObject);
	}
}
