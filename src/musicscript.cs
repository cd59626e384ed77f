/*
 * Every frame, disables the attached AudioSource while "music" is 1 and enables it otherwise.
 */
using UnityEngine;

public class musicscript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	void Update()
	{
		if (PlayerPrefs.GetInt ("music") == 1) {
			this.gameObject.GetComponent<AudioSource> ().enabled = false;
		} else {
			this.gameObject.GetComponent<AudioSource> ().enabled = true;
		}
	}

}
