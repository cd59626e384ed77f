using UnityEngine;

/// <summary>
/// Names the PlayerPrefs key that marks this weapon owned.
/// </summary>
public class WeaponBase : MonoBehaviour {
	public string weapon;
}
