using UnityEngine;

public class WorkerData : MonoBehaviour
{	// Use this for initialization

	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	public void OnLoop1stEnd()
	{
		// Freezes the illustration on its last frame once the first loop ends, so it does not
		// replay.
		GetComponent<Animator>().enabled = false;
	}
	public void OnEndAnimationFromAnimation() { }
	public void OnPlaySound(string soundName) { }
}
