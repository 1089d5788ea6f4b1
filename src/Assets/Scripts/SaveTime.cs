/*
 * Loads up to ten saved times from PreviousScores.txt at start. saveTime adds a run's time, sorts
 * the list descending and rewrites only the ten highest.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class SaveTime : MonoBehaviour 
{
	StreamWriter sw;
	StreamReader sr;
	List<float> times = new List<float>();

	// Use this for initialization
	void Start () 
	{
		sr = File.Exists("PreviousScores.txt") ? new StreamReader("PreviousScores.txt") : StreamReader.Null;

		// Each line must parse as a float, or Start throws.
		for(int i = 0; i <= 9 && !sr.EndOfStream; i++)
		{
			times.Add(float.Parse(sr.ReadLine()));
		}
		sr.Close();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void saveTime(EndlessPlayer player)
	{
		times.Add(player.time);
		times.Sort ();
		times.Reverse ();
		sw = new StreamWriter("PreviousScores.txt");

		for(int i = 0; i <= 9 && i < times.Count; i++)
		{
			sw.WriteLine(times[i]);
		}
		sw.Close();
	}


}
