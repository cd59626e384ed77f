using UnityEngine;

/// <summary>
/// The player's life; a new run clears "dead" and "times", so its money is paid once again.
/// </summary>
public class PlayerBehaviour : MonoBehaviour {
	public float life;
	void Start () {
		PlayerPrefs.SetInt ("dead", 0);
		PlayerPrefs.SetInt ("times", 0);
	}
}
