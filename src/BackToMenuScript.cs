/*
 * Loads build scene index 0 when the OnActivation message reaches this object.
 */
using UnityEngine;

public class BackToMenuScript : MonoBehaviour
{

	private void OnActivation()
	{
		Application.LoadLevel(0);
	}
}
