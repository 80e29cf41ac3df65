using UnityEngine;

public class ArmoryManager : MonoBehaviour
{
    public GameObject lastWeaponUsed = null;

    private Menu mMenu;

    // Start is called before the first frame update
    void Start()
    {
        mMenu = Object.FindObjectOfType<Menu>();

        PlayerPrefs.SetInt("boxe", 1);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Only one armory weapon is shown at a time, so the previous one is hidden before the selected
    /// one is shown.
    /// </summary>
    public void OnSelectWeapon(ItemWeapon weapon)
    {
        // deactive the last weapon used
        if (lastWeaponUsed)
        {
            lastWeaponUsed.SetActive(false);
        }
        weapon.armoryWeaponObject.SetActive(true);
        lastWeaponUsed = weapon.armoryWeaponObject;
    }
}
