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
		sw = new StreamWriter("PreviousScores.txt");
		sr = new StreamReader("PreviousScores.txt");

		for(int i = 0; i >= 9; i++)
		{
			times[i] = int.Parse(sr.ReadLine());
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void saveTime(EndlessPlayer ac)
	{
		times.Add(ac.time);
		times.Sort ();
		times.Reverse ();

		for(int i = 0; i >= 9; i++)
		{
			sw.WriteLine(times[i]);
		}
	}


}
