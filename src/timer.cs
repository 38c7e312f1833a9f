/*
 * While not paused, counts down from startTime against Time.time. When the count drops below zero,
 * it clamps to 0, pauses itself and reveals the hidden red GUIText and GUITexture.
 */
using UnityEngine;

public class timer : MonoBehaviour {
	
	public float timeRemaining = 60;
	public bool isPaused;
	public float startTime;
	
	// Use this for initialization
	void Start () {
		guiText.enabled = false;	// hide text to start with
		guiTexture.enabled = false;
		guiText.material.color = Color.red;
	}
	
	// Update is called once per frame
	void Update () {
		if (isPaused) {
		}
		else {
			doCountDown();
		}
	}
	
	void doCountDown()
	{
		// Uses elapsed game time rather than summed deltas; startTime 60 at Time.time 15 gives 45.
		timeRemaining = startTime - Time.time;
		
		if(timeRemaining < 0)
		{
			timeRemaining = 0;
			isPaused = true;
			TimeIsUp();
		}
		ShowTime();
	}
	
	void DoCountDown()
	{
	}
	
	void PauseClock()
	{
		isPaused = true;
	}
	
	void UnpauseClock()
	{
		isPaused = false;
	}
	
	void ShowTime() 
	{
		// Splits whole seconds into minutes and seconds; 125 gives 2 and 5, which format as
		// "2:05".
		int min = (int)timeRemaining / 60;
		int sec = (int)timeRemaining % 60;
		
		string str = min.ToString() + ":";
		str += sec.ToString("D2");
	}
	
	void TimeIsUp()
	{
		guiText.enabled = true;
		guiTexture.enabled = true;
		Debug.Log("Time is up!");
	}
}
