/*
 * Base weapon component; EARN_CASH is the money each paying hit adds.
 */
using UnityEngine;

public class WeaponExtension : MonoBehaviour
{
    public int EARN_CASH = 1;
}
