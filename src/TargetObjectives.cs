using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

// this script is used to iterate though a list of objective
public class TargetObjectives : MonoBehaviour
{
	public int count;
	int currentLevel ;
	public int[] levelTargetCount = {1,2,3,4,5,6,7,8,9,10,11,12,13,14,15,16,17,18,19,20,21,22,23,24,25,26,27,28,29,30};
	GameObject[] children = null; // add or remove inactive children of this transform
	int childrenCount;
	public bool isTargetAchieved = false;


	/// <summary>
	/// Resets the progress before Start builds the list.
	/// </summary>
	void Awake()
	{
		// initlizating the count value for new level 
		count = 0;
		isTargetAchieved = false;
	}
	// Use this for initialization
	void Start ()
	{
		// currentLevel is always 0, so only the first framework child is used.
		currentLevel = 0;
		if (currentLevel >= 0 && currentLevel < transform.childCount) {
			// Activating the current framework from the list of the framework 
			GameObject activeFW = this.transform.GetChild (currentLevel).gameObject;
			activeFW.SetActive (true);
			childrenCount = activeFW.transform.childCount;
			// Storing all the gameobject from the active frameWork in the gameobject array 
			children = new GameObject[childrenCount];
			for (int i = 0; i < childrenCount; i++) {
				children [i] = activeFW.transform.GetChild (i).gameObject;
			}
			//  Active the first at index 0 out of these childrens
			children [0].SetActive (true);
		}
	}


	// this function takes two parameter which is a bool 
	public void updateCount(bool deactiveALLPrevious,bool deactivePrevious)
	{
			// check whether all the childern are complet or not. Complete when the count equls to length of the childrenCount.
		if (count < children.Length-1) {
			// With N children, N-1 calls advance and the next call clears the level. count never
			// passes the last index. Later calls only set LevelCleared again.
			if (deactiveALLPrevious) {
				for (int i = 0; i < count; i++) {
					// deactive all the previous gameobject
					children [i].gameObject.SetActive (false);
				}
			}
			// check whether want only to deactive the previous gameobject or not.
			if (deactivePrevious) {
				children [count].gameObject.SetActive (false);
			}
				// After this step, count points at the newly shown objective, which Objective()
				// returns.
				count = count + 1;
				// Activate next gameobject from the list
			children [count].gameObject.SetActive (true);
		} else {
			Debug.Log (" Level Cleared ");
			GameConstantLocal.LevelCleared = true;
		}
	}

	// Function used to give objective to the other lists or objectives.
	// Type of return is transform
	public Transform Objective()
	{	
		return children [count].transform;
	}

	// function is used to get the next objective 
	public Transform getNextObjective()
	{
		// Returns the lowest-index active child. This may not be children[count] if earlier ones
		// were not hidden. Returns null if none is active.
		for (int i = 0; i < childrenCount; i++) {
			if (children [i].activeSelf) {
				return children [i].transform;
			}
		}
		return null;
	}
	// Function is used to deactivateGameobject
	IEnumerator DeactiveGameobject(GameObject gObject, float wait)
	{
		yield return new WaitForSeconds(wait);
		gObject.SetActive (false);
	}
}
