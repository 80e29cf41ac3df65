/*
 * Destroys its own GameObject as soon as any trigger contact begins.
 */
using UnityEngine;

public class DestroyOnTrigger : MonoBehaviour
{
    private void OnTriggerEnter(Collider coll) {
        Destroy(gameObject);
    }
}
