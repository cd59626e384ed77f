using UnityEngine;

/// <summary>
/// The player's life, which the police shoot down.
/// </summary>
public class PlayerBehaviour : MonoBehaviour {
	public float life;
}
