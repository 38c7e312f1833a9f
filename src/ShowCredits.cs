/*
 * Responds to the OnActivation message only by writing a log line.
 */
using UnityEngine;

public class ShowCredits : MonoBehaviour
{

	private void OnActivation()
	{
		Debug.Log ("SHOWING CREDITS");
	}
}
