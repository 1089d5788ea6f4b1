using UnityEngine;
using System.Collections;

public class HandObject : MonoBehaviour 
{
	public float tracking, height, minimumX, maximumX;
	RaycastHit hit;
	Animator click;
	bool moving;



	// Use this for initialization
	void Start () 
	{
		click = GetComponentInChildren<Animator> ();

	}
	
	// Update is called once per frame
	void Update ()
	{


		// performs a raycast that goes from the camera to the mouse position
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

		//checks if the ray hits anything in the game scene
		if (Physics.Raycast(ray, out hit)) 
		{

			// Tracking is paused while the click animation plays.
			if(!moving)
			{

			//help get a specific location / an axis position
			Vector3 point = hit.point;
			
			//puts the the desired location / axis position into a temporary vector 
			Vector3 target = new Vector3(point.x, height, transform.position.z);
			
			//flies to the target vector perfectly
			Vector3 step = Vector3.Lerp(transform.position, target, tracking * Time.deltaTime);
			
			//stays on the correct axis
			transform.position = new Vector3(Mathf.Clamp(step.x, minimumX, maximumX), height, transform.position.z);
			}
			
			
		}	

		//performs the animation
		if (Input.GetMouseButtonDown (0)) 
		{
			// Clicks only register from Idle, so clicks during the animation are ignored.
			if(click.GetCurrentAnimatorStateInfo(0).IsName("Base.Idle"))
			{	
				moving = true;

				click.SetTrigger("MouseClick");
				
				StartCoroutine (animationFinish ());
				
			}
		}
		
	}

	IEnumerator animationFinish()
	{
		
		yield return new WaitForSeconds(click.GetCurrentAnimatorStateInfo (0).length);
		moving = false;
	}
}
