using UnityEngine;

/// <summary>
/// The street's game screen; the police hold their fire while pausing is not 0.
/// </summary>
public class GameUI : MonoBehaviour {
	public static GameUI gameuis;
	public int pausing;
	void Start () {
		gameuis = this;
	}
}
