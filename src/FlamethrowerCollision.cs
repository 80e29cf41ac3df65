/*
 * Reacts to the flame particles hitting objects. Each collision pushes the hit rigidbody away from
 * the emitter. Every collisionsToFire collisions, it spawns up to 20 flame prefabs at the contact
 * points on objects in layer 9, parented so they move with them.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlamethrowerCollision : MonoBehaviour
{

    public GameObject flamesPrefab;
    public int collisionsToFire = 30;
    private int currCollisions;
    private List<ParticleCollisionEvent> collisionEvents = null;

    private ParticleSystem particleLauncher;

    // initialize variables here
    void Start()
    {
        collisionEvents = new List<ParticleCollisionEvent>();
        particleLauncher = GetComponent<ParticleSystem>();
    }

    void OnParticleCollision(GameObject other)
    {

        
        // currCollisions starts at 0, so the very first collision drops it to -1 and spawns flames
        // at once; after that it counts down from collisionsToFire.
        currCollisions--;

        Rigidbody rb = other.GetComponent<Rigidbody>();
        if (rb)
        {
            Vector3 velDir = other.transform.position - transform.position;
            velDir = velDir.normalized;
            // Uses the default continuous force mode, a push of 50 along the emitter-to-object
            // direction.
            rb.AddForce(velDir * 50);
        }

        if (currCollisions <= 0)
        {
            if (other.layer == 9)
            {
                particleLauncher.GetCollisionEvents(other, collisionEvents);
                int limitFire = 0;
                for (int i = 0; i < collisionEvents.Count; i++)
                {
                    
                    // Flames are only placed where the event has a collider, and the break at 20
                    // caps one spawn pass at 20 flames.
                    if (limitFire <= 20)
                    {
                        if (collisionEvents[i].colliderComponent)
                        {
                            GameObject instance = Instantiate(flamesPrefab, collisionEvents[i].intersection, Quaternion.identity);
                            instance.transform.SetParent(other.transform);
                            limitFire++;
                        }
                    }
                    if (limitFire >= 20)
                    {
                        break;
                    }
                }
            }

            // The counter is reset even when the object is not in layer 9, so that pass is used up
            // without spawning.
            currCollisions = collisionsToFire;

        }

    }

    public void OnFireEnd() {
        // Restarts the countdown, so the next stream needs a full collisionsToFire collisions
        // before flames appear.
        currCollisions = collisionsToFire;
    }
}
