using UnityEngine;

/// <summary>
/// The robot arena player's health. ArenaControl refills it when a round starts; robots lower it.
/// </summary>
public class Health : MonoBehaviour
{
    public static int currentHp = 100;

    //The menu shown when the player has no health left
    public GameObject menu;

    void Update()
    {
        // At 0 HP the round ends: spawning stops and the menu shows the kills.
        if (ArenaControl.started && currentHp <= 0)
        {
            ArenaControl.started = false;
            menu.SetActive(true);
        }
    }
}
