/*
 * Counts up survival time shown as minutes:seconds. Each GameOver call removes one life and hides
 * stars from the last one backward; at zero lives it shows the lose screen and freezes time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class EndlessPlayer : MonoBehaviour 
{

	public float time;
	public float endTime;
	public int health;

	public Canvas loseScreen;
	public List<GameObject> Stars;
	private int healthindex;

	public Text TimerDisplay;

	// Use this for initialization
	void Start () 
	{
		loseScreen.enabled = false;
		
		time = 0;

		// healthindex starts at the last star, so health 3 gives index 2.
		healthindex = (health - 1);
	}
	
	// Update is called once per frame
	void Update () 
	{

		TimerDisplay.text = string.Format("{0}:{1:00}", (int)time / 60, (int)time % 60);

		time += Time.deltaTime;
	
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
