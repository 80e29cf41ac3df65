using UnityEngine;

/// <summary>
/// What a thrower's aiming raycast hit, handed to a thrown object with Setup.
/// </summary>
[System.Serializable]
public class RaycastInfo
{
    public Vector3 hitPoint;
    public Vector3 hitNormal;
    public GameObject hitGameObject;
    public Rigidbody rigidbody;
}
