using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The weapons act only while the game is INPLAY; the face editor switches to MENU_VIEWS and back.
/// </summary>
public enum GAME_STATE
{
    INPLAY,
    MENU_VIEWS
}

/// <summary>
/// Holds the game state and the thrown weapons that stuck in the scene.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GAME_STATE gameState = GAME_STATE.INPLAY;

    public List<GameObject> weaponsSpawned = new List<GameObject>();

    public void registerWeaponSpawned(GameObject weapon)
    {
        weaponsSpawned.Add(weapon);
    }
}
