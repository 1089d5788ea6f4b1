/*
 * Drives one pooled fruit. initilize places it below a randomly chosen spawn point and raises it.
 * After spawnTime seconds it pushes the fruit toward the player. Hits from Mouse-tagged objects
 * wear down its health, and at zero the fruit is knocked away and deactivated. Touching a player
 * costs that player a life. Each deactivation asks the owning FruitBags for the next fruit.
 */
using UnityEngine;
using System.Collections;

public class FruitObject : MonoBehaviour 
{
	private FruitBags fb;
	public PlayerObject pl;
	public int moveForce = 20, smackForce = 200;

	private Vector3 origin;

	public int health;
	int startHealth;

	public float deathTimer = 1;

	public int spawnTime;

	Rigidbody rigid;
	CapsuleCollider cap;
	BoxCollider box;
	
	public AudioSource source;

	public void initilize () 
	{
		source = GetComponent<AudioSource>();

		cap = GetComponent<CapsuleCollider>();
		box = GetComponent<BoxCollider>();

		cap.enabled = false;
		box.enabled = false;

		// Must come after the collider lookups, since findOrigin reads cap.height.
		origin = findOrigin();	
		rigid = GetComponent<Rigidbody>();

		rigid.velocity = new Vector3(0,0,0);

		transform.position = origin;
		transform.LookAt(pl.transform.position);

		gameObject.SetActive(true);
		health = startHealth;

		rigid.freezeRotation = true;

		// Integer Range excludes the upper bound, so this gives 2 to 5 seconds.
		spawnTime = Random.Range (2, 6);

		spawnIn();

		Invoke ("startMoving", spawnTime);
	}

	void Awake ()
	{
		startHealth = health;
	}

	void spawnIn()
	{
		StartCoroutine ("raiseUp");
	}

	IEnumerator raiseUp()
	{
		source.Play ();
		float rate = spawnTime;
		float time = 0;
		Vector3 startPos = origin;
		Vector3 endPos = new Vector3(origin.x, origin.y+cap.height+3, origin.z); 

		while (time < rate) 
		{
			transform.position = Vector3.Lerp(startPos, endPos, time);
			// Lerp clamps t at 1, and time grows by rate per second, so the loop always ends after
			// about one second; with rate 4 the fruit reaches the top after 0.25 s.
			time += rate * Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}

		box.enabled = true;
		transform.position = endPos;
		cap.enabled = true; 

	}

	void startMoving()
	{
		rigid.AddForce( transform.forward * moveForce * Time.deltaTime);
	}


	Vector3 findOrigin()
	{
		GameObject[] spawnSpot = GameObject.FindGameObjectsWithTag("Respawn");
		// Picks one of the first two Respawn-tagged objects and keeps its FruitBags for
		// DeactiveFruit.
		fb = spawnSpot[Random.Range(0, 2)].GetComponent<FruitBags>();
		float y = 9.6f - cap.height;

		Vector3 pos = new Vector3(fb.transform.position.x, y, fb.transform.position.z);


		return pos;
	}

	void Update () 
	{

		
	}

	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "Mouse") 
		{
			health--;
			
			if(health <= 0)
			{
				rigid.velocity = new Vector3(0,0,0);
				rigid.freezeRotation = false;
				rigid.AddForce( 0 , (-smackForce/2), Random.Range(smackForce, -100));
				rigid.AddTorque(Random.Range (0,200), Random.Range(0,200), Random.Range(0,200));
				
				Invoke ("DeactiveFruit",deathTimer);
			}

		}
		else if (col.gameObject.tag == "Player") 
		{
			col.gameObject.GetComponent<PlayerObject>().GameOver();
			DeactiveFruit();
		}
		else if (col.gameObject.tag == "PlayerEndless") 
		{
			col.gameObject.GetComponent<EndlessPlayer>().GameOver();
			DeactiveFruit();
		}
	}

	void DeactiveFruit()
	{
		// Clears a pending startMoving or DeactiveFruit so a pooled object does not act after
		// being reused.
		CancelInvoke ();
		gameObject.SetActive(false);
		fb.GetNextFruit ();

	}

}
