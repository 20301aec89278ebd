/*
 * Caches the PlayerController on the object named Pepa. Nothing in this file starts Process, which
 * waits one frame.
 */
using UnityEngine;
using System.Collections;

public class Tutorial : MonoBehaviour {

   

	PlayerController pepaController;


	void Start () {
		pepaController = GameObject.Find("Pepa").GetComponent<PlayerController>();



	

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	IEnumerator Process()
	{
		yield return new WaitForEndOfFrame();
		
	}



    
}
