using UnityEngine;

/// <summary>
/// An armory entry; selecting it shows its weapon.
/// </summary>
public class ItemWeapon : MonoBehaviour
{
    public GameObject armoryWeaponObject;
}
