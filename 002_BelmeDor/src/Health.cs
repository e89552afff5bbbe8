using UnityEngine;

/// <summary>
/// The robot arena player's health. ArenaControl refills it when a round starts.
/// </summary>
public class Health : MonoBehaviour
{
    public static int currentHp = 100;
}
