/*
 * Moves a projectile straight to a precomputed raycast hit point and splats once, either on
 * arrival or on its first trigger contact. The splat hides the mesh, pushes the hit rigidbody,
 * pays money for layer 9 targets, paints a colored decal, releases fracture pieces, spawns
 * particles and removes the object. hitInfo must be filled, by Setup or the inspector, before
 * Update runs. isSplatted stops a later trigger or frame from splatting again.
 */
using UnityEngine;
using iRobi;

public class SplattObject : WeaponExtension
{
    public float speed = 10.0f;
    public int forceHit = 10;
	public RaycastInfo hitInfo;

    public Texture2D splattDecal;
    public Color splattColor;
    public AudioClip throwSound;
    public AudioClip splattSound;
    public GameObject hitParticles;
    public MeshRenderer meshRenderer;

    public bool destroyOnHit = true;
    public float destroyDelayHit = 2.0f;

    public GameObject rootFracturedParts;

    Menu mMenu;
    AudioSource audioSource;
    bool isSplatted;

    void Start()
    {
        mMenu = GameObject.Find("UI").GetComponent<Menu>();
        audioSource = GameObject.Find("AUDIO_SOURCE").GetComponent<AudioSource>();

        audioSource.PlayOneShot(throwSound);
    }

	public void Setup (RaycastInfo info) {
		hitInfo = info;
	}

    // Update is called once per frame
    void Update()
    {
        if (!isSplatted)
        {
            //move sphere forward at speed
            float step = speed * Time.deltaTime;
            // MoveTowards never overshoots and returns the exact target once it is within one
            // step, so the equality check below is reached; at speed 10 and 0.02 s per frame it
            // covers 0.2 units a frame.
            transform.position = Vector3.MoveTowards(transform.position, hitInfo.hitPoint, step);

            //destroy when hit
            if (transform.position == hitInfo.hitPoint)
            {
                Splatt();
            }
        }
    }

    void OnTriggerEnter(Collider coll)
    {
        if (!isSplatted)
        {
            Splatt();
        }
    }

    void Splatt()
    {
        isSplatted = true;

        if (meshRenderer) { meshRenderer.enabled = false; }

        //add rigidbody force if hit
        Rigidbody rb = hitInfo.rigidbody;
        if (rb != null)
        {
            rb.AddForce(transform.forward * forceHit, ForceMode.Impulse);
        }

        if (hitInfo.hitGameObject && (hitInfo.hitGameObject.layer == 9))
        {
            // PlayerPrefs returns 0 when no money is stored yet; the new total is saved and shown
            // on the menu.
            int val = PlayerPrefs.GetInt("money", 0);
            val += EARN_CASH;
            PlayerPrefs.SetInt("money", val);
            mMenu.UpdateMoneyCounter(val);
        }

        if (splattSound) { audioSource.PlayOneShot(splattSound); }

        // The decal sits 10% of the way from the hit point toward the camera, so it lands just in
        // front of the surface rather than inside it.
        Vector3 HitPos = Vector3.Lerp(hitInfo.hitPoint, Camera.main.transform.position, 0.1f);

        UVPaint.DecalColor(splattColor);

        if (hitInfo.hitGameObject)
        {
            if (meshRenderer) { meshRenderer.enabled = false; }
            // now create a decal
            UVPaint.Create(hitInfo.hitGameObject,
                HitPos,
                Quaternion.FromToRotation(-Vector3.forward, hitInfo.hitNormal),
                splattDecal,
                UVPaint.DecalSize(1f)
            );
        }

        if (rootFracturedParts)
        {
            rootFracturedParts.SetActive(true);

            foreach (Transform trans in rootFracturedParts.transform)
            {
                Rigidbody rbody = trans.GetComponent<Rigidbody>();
                rbody.AddTorque(Vector3.one);
            }
        }

        // Other components on this object may react to the splat, but none is required.
        SendMessage("Splat", SendMessageOptions.DontRequireReceiver);

        if (hitParticles) { Instantiate(hitParticles, hitInfo.hitPoint, Quaternion.identity); }

        // With destroyOnHit false and a zero delay, the hidden object is never removed.
        if (destroyOnHit)
        {
            Destroy(gameObject);
        }
        else if (destroyDelayHit > 0.0f)
        {
            Invoke("DestroyDelayed", destroyDelayHit);
        }
    }

    void DestroyDelayed()
    {
        Destroy(gameObject);
    }
}
