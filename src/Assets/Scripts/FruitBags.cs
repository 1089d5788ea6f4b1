/*
 * Keeps eight pools of fruit, one per template assigned in the scene, with the template at index 0
 * followed by clones. Awake fills every pool at start. GetNextFruit then rolls a weighted rarity
 * tier and reuses an inactive clone from that tier's pool, or adds a new clone if none is free and
 * the pool has room.
 */
using UnityEngine;
using System.Collections.Generic;

public class FruitBags : MonoBehaviour 
{
	public GameObject Straw, Apple, Orange, Grape, Banana, Peach, Pear, Water;
	public List<List<GameObject>> ListofBags = new List<List<GameObject>>();
	public int bagSize;

	public List<GameObject> FruitBagGrapes;
	public List<GameObject> FruitBagPear;
	public List<GameObject> FruitBagApple;
	public List<GameObject> FruitBagOrange;
	public List<GameObject> FruitBagWater;
	public List<GameObject> FruitBagStraw;
	public List<GameObject> FruitBagPeach;
	public List<GameObject> FruitBagBanana;

	void Awake () 
	{
		FruitBagGrapes = new List<GameObject>();
		FruitBagPear = new List<GameObject>();
		FruitBagApple = new List<GameObject>();
		FruitBagOrange = new List<GameObject>();
		FruitBagWater = new List<GameObject>();
		FruitBagStraw = new List<GameObject>();
		FruitBagPeach = new List<GameObject>();
		FruitBagBanana = new List<GameObject>();
	
		FruitBagStraw.Add (Straw);
		FruitBagApple.Add (Apple);
		FruitBagOrange.Add (Orange);
		FruitBagGrapes.Add (Grape);
		FruitBagBanana.Add (Banana);
		FruitBagPeach.Add (Peach);
		FruitBagPear.Add (Pear);
		FruitBagWater.Add (Water);

		// Order matters: GetNextFruit indexes these in pairs, so 0–1, 2–3, 4–5 and 6–7 form the
		// four rarity tiers.
		ListofBags.Add (FruitBagStraw);
		ListofBags.Add (FruitBagApple);
		ListofBags.Add (FruitBagOrange);
		ListofBags.Add (FruitBagGrapes);
		ListofBags.Add (FruitBagBanana);
		ListofBags.Add (FruitBagPeach);
		ListofBags.Add (FruitBagPear);
		ListofBags.Add (FruitBagWater);
		foreach (var list in ListofBags)
		{
			CreateFruit(list);
		}
		
	}

	public void CreateFruit( List<GameObject>fruitBag)
	{
		// Starts at 1 because the template already counts, so a bagSize of 5 yields the template
		// plus four clones.
		for (int i = 1; i < bagSize; i++) 
		{
			Clone(fruitBag);
		}
		fruitBag.TrimExcess();
	}

	public void GetNextFruit ()
	{

		int percent = Random.Range(0, 100);
		int leftOrRight = Random.Range (0, 2);
		int rarityModifier;
		
		// percent is 0–99, so the tiers get 11, 19, 30 and 40 percent; for example, 45 with
		// leftOrRight 1 picks index 5, the Peach pool.
		if (percent <= 10)
		{
			rarityModifier = 0;
		}
		else if (percent < 30) 
		{
			rarityModifier = 1;
		}
		else if (percent < 60) 
		{
			rarityModifier = 2;
		}
		else
		{
			rarityModifier = 3;
		}

		switch (rarityModifier)
		{
		case 0:
			GetDisabledObject(ListofBags[leftOrRight]);
			break;
		case 1:
			GetDisabledObject(ListofBags[leftOrRight + 2]);
			break;
		case 2:
			GetDisabledObject(ListofBags[leftOrRight + 4]);
			break;
		case 3:
			GetDisabledObject(ListofBags[leftOrRight + 6]);
			break;
		default:
			break;
		}
	}

	private void GetDisabledObject(List<GameObject> fruitList)
	{
		// Index 0 is the template and is never reused; a reused clone is re-initialized, which
		// reactivates and respawns it.
		for (int i = 1; i < fruitList.Count; i++)
		{
			if (!fruitList[i].gameObject.activeInHierarchy)
			{
				fruitList[i].GetComponent<FruitObject>().initilize();
				return;
			}
		}
		Clone (fruitList);
	}

	private void Clone(List<GameObject> fruitType)
	{
		// A pool grows to at most bagSize + 2 entries; once it is full, the call does nothing.
		if (fruitType.Count < bagSize + 2) 
		{
			GameObject clone = Instantiate(fruitType[0].gameObject,
			                               fruitType[0].transform.localPosition,
			                               fruitType[0].transform.localRotation) as GameObject;
			clone.GetComponent<FruitObject>().initilize();
			fruitType.Add(clone);
		}
	}

}
