using UnityEngine;

/// <summary>
/// Holds the player's Animator, which plays "death" when the police kill the player.
/// </summary>
public class ropethrowscript : MonoBehaviour {
	public Animator plani;
}
