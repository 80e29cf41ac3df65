/*
 * Makes an object that blows up a set time after something first enters its trigger.
 * OnTriggerEnter only raises isHit; Update then counts destroyDelay down each frame and calls
 * Detonate once it reaches zero, so with the default of 1 the blast comes about one second after
 * first contact. Detonate pushes the rigidbodies in range, hides the mesh, plays the sound and
 * particles, and destroys the object.
 */
using UnityEngine;
using TouchScript.Gestures;
using TouchScript.Gestures.TransformGestures;

public class ExplosiveObject : MonoBehaviour
{
    public float explosionForce = 50.0f;
    public float explosionRadius = 2.0f;
    public float breakableDistance = 1;
    public LayerMask explosionLayers;
    public Texture2D impactDecal;
    public float destroyDelay = 1;
    public GameObject explosionParticles;
    public Color decalColor;
    public AudioClip explosionSound;
    public MeshRenderer meshRenderer;

    private Menu mMenu;
    private AudioSource audioSource;

    private SphereCollider colliderRange;

    private bool isDetonated = false;
    private bool isHit = false;

    // Start is called before the first frame update
    void Start()
    {
        mMenu = GameObject.Find("UI").GetComponent<Menu>();
        audioSource = GameObject.Find("AUDIO_SOURCE").GetComponent<AudioSource>();

        colliderRange = GetComponent<SphereCollider>();
    }

    // Update is called once per frame
    void Update()
    {
        if (isHit && !isDetonated) {
            destroyDelay -= Time.deltaTime;

            if (destroyDelay <= 0) {
                Detonate();
            }
        }
    }

    private void OnTriggerEnter(Collider coll) {
        if (!isHit) {
            isHit = true;
        }
    }

    void Detonate() {
        Debug.Log("Detonate!");

        isDetonated = true;
        // The sphere collider is enlarged to explosionRadius, and that radius is then the search
        // range for OverlapSphere.
        colliderRange.radius = explosionRadius;

        Collider[] cols = Physics.OverlapSphere(transform.position, colliderRange.radius, explosionLayers);
        foreach (Collider c in cols)
        {
            float dist = Vector3.Distance(transform.position, c.transform.position);

            Debug.Log("hit:" + c.name + " ray:" + dist);

            Rigidbody rb = c.GetComponent<Rigidbody>();

            // Puts each hit collider directly under its root, detaching it from any parents in
            // between.
            c.transform.parent = c.transform.root;

            if (rb != null)
            {
                // Turning this object toward the target makes transform.forward point away from
                // the blast, so the second impulse pushes outward.
                transform.LookAt(c.transform);

                rb.AddForce(Vector3.up * explosionForce, ForceMode.Impulse);
                rb.AddForce(transform.forward * explosionForce, ForceMode.Impulse);

                CharacterJoint cj = c.GetComponent<CharacterJoint>();
                // A breakForce of 0 makes the joint break under any force, so only joints within
                // breakableDistance come loose; the distance is measured between transform
                // positions.
                if (cj && dist <= breakableDistance)
                {
                    cj.breakForce = 0;
                }
            }
        }

        if (meshRenderer) {
            meshRenderer.enabled = false;
        }

        if (explosionSound) {
            audioSource.PlayOneShot(explosionSound);
        }

        if (explosionParticles)
        {
            Instantiate(explosionParticles, transform.position, Quaternion.identity);
        }

        Destroy(gameObject);
    }
}
