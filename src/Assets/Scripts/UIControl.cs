/*
 * Button handlers that restore Time.timeScale to 1, undoing a win or loss freeze, before quitting
 * or loading a named scene.
 */
using UnityEngine;

public class UIControl : MonoBehaviour 
{

	public void Anything ()
	{
		Time.timeScale = 1;
		Application.Quit ();
		Debug.Log ("quit");
	}

	public void nextScene()
	{

		Time.timeScale = 1;
		Application.LoadLevel ("Scene1");
	}

	public void endlessScene()
	{
		Time.timeScale = 1;
		Application.LoadLevel ("EndlessScene");
	}

	public void mainMenu()
	{
		Time.timeScale = 1;
		Application.LoadLevel ("Title");
	}
}
