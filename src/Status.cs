using UnityEngine;

/// <summary>
/// The alien game player's health. The enemies' DamageManager lowers it; at 0 AlientGameJs ends the
/// round.
/// </summary>
[System.Serializable]
public class Status : MonoBehaviour
{
	public int Hp = 100;
}
