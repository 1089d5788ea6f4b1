/*
 * Same life and star handling as the endless player, plus a timed win: each frame the running time
 * is checked against endTime, and reaching it shows the win screen and freezes time.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PlayerObject : MonoBehaviour 
{
	public float time;
	public float endTime;
	public int health;

	public Canvas winScreen, loseScreen;
	public List<GameObject> Stars;
	private int healthindex;

	public Text TimerDisplay;

	// Use this for initialization
	void Start () 
	{
		winScreen.enabled = false;
		loseScreen.enabled = false;
		
		time = 0;

		healthindex = (health - 1);
	}
	
	// Update is called once per frame
	void Update () 
	{

		// For example, 125.7 seconds shows as 2:05.
		TimerDisplay.text = string.Format("{0}:{1:00}", (int)time / 60, (int)time % 60);

		time += Time.deltaTime;

		Victory ();
	
	}

	void Victory()
	{
		if (time >= endTime) 
		{
			winScreen.enabled = true;
			Time.timeScale = 0;
		}
	}

	public void GameOver()
	{
		health--;

		Stars [healthindex].gameObject.SetActive (false);
		healthindex--;

		if (health == 0) 
		{
			loseScreen.enabled = true;
			Time.timeScale = 0;
		} 
	}
}
