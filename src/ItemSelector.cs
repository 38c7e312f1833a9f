/*
 * Drives a vertical menu by keeping an index into targets. Arrow or W/S keys and mouse-over
 * messages change the index, and the cursor then moves to that item's height. Enter, or a click
 * message, sends OnActivation to the chosen item. The mouse messages come from MouseOverMessage
 * scripts that forward them upward with SendMessageUpwards.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class ItemSelector : MonoBehaviour
{
	public GameObject cursor;
	public List<GameObject> targets = new List<GameObject>(); // Here is the List definition.
	private int currentTarget;

	// Use this for initialization
	void Start ()
	{
		UpdateCursor ();
	}
	
	// Update is called once per frame
	void Update ()
	{

		if (Input.GetKeyDown (KeyCode.UpArrow) || Input.GetKeyDown (KeyCode.W)) {
		  // Wraps from the first item to the last.
		  currentTarget = (currentTarget > 0) ? currentTarget - 1 : targets.Count - 1;
			UpdateCursor ();
		}
	
		if (Input.GetKeyDown (KeyCode.DownArrow) || Input.GetKeyDown (KeyCode.S)) {
			// Wraps from the last item back to the first; with 3 items, index 2 goes to 0.
			currentTarget = (currentTarget < targets.Count - 1) ? currentTarget + 1 : 0;
			UpdateCursor ();
		}

		if (Input.GetKeyDown (KeyCode.Return) || Input.GetKeyDown (KeyCode.KeypadEnter)) {
			targets [currentTarget].gameObject.SendMessage ("OnActivation");
		}
	}

	void UpdateCursor ()
	{
		Vector3 pos = cursor.transform.position;
		// Only y follows the item, so the cursor keeps its own x and z.
		pos.y = targets [currentTarget].transform.position.y;
		cursor.transform.position = pos;
	}

	// EVENTS

	void OnMouseOverItem(GameObject who)
	{
		currentTarget = targets.IndexOf (who);
		UpdateCursor ();
	}

	void OnMouseDownItem(GameObject who)
	{
		currentTarget = targets.IndexOf (who);
		targets [currentTarget].gameObject.SendMessage ("OnActivation");
	}
}
