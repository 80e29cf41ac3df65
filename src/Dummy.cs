using UnityEngine;

/// <summary>
/// Only holds references to the dummy mesh and limb rigidbodies.
/// </summary>
public class Dummy : MonoBehaviour
{
    public GameObject dummyMeshObj;
    public Rigidbody[] limbsRigidbody;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
