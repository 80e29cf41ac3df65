/*
 * Flies a thrown object forward along its own axis until it first enters or leaves a trigger, then
 * sticks it to whatever it touched. The hit pushes that object's rigidbody, plays a sound, paints
 * a decal, pays money for layer 9 and spawns particles. hitInfo from Setup positions the decal,
 * while the trigger contact point places the particles.
 */
using UnityEngine;
using iRobi;

public class ThrowObject : WeaponExtension
{
    public float speed = 10.0f;
    public int forceHit = 10;
	bool wasHit;
	public RaycastInfo hitInfo;

    public Texture2D hitDecal;
    public Color decalHitColor;
    public AudioClip throwSound;
    public AudioClip hitSound;
    public GameObject hitParticles;

    Menu mMenu;
    AudioSource audioSource;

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
		if (!wasHit)
		{
			float step = speed * Time.deltaTime;
			transform.Translate(Vector3.forward * step, Space.Self);
		}
    }

    void OnTriggerEnter(Collider coll)
    {
        if (!wasHit)
        {
            // ClosestPoint gives the point on the collider nearest this object's center, used as
            // the particle spawn point.
            Vector3 contactPoint = coll.ClosestPoint(transform.position);

            Hit(coll.gameObject, contactPoint);
        }
    }

    void OnTriggerExit(Collider coll)
    {
        if (!wasHit)
        {
            Vector3 contactPoint = coll.ClosestPoint(transform.position);

            Hit(coll.gameObject, contactPoint);
        }
    }

    void Hit(GameObject obj, Vector3 contactPoint)
    {
        FindObjectOfType<GameManager>().registerWeaponSpawned(gameObject);

        wasHit = true;

		// Parenting makes the stopped object ride along with the target as it moves or falls.
		this.transform.SetParent(obj.transform);

        Rigidbody rb = obj.GetComponent<Rigidbody>();

        if (rb != null)
        {
            rb.AddForce(transform.forward * forceHit, ForceMode.Impulse);
        }

        if (hitSound) { audioSource.PlayOneShot(hitSound); }
        if (hitDecal) {
            Vector3 HitPos = Vector3.Lerp(hitInfo.hitPoint, Camera.main.transform.position, 0.1f);

            UVPaint.DecalColor(decalHitColor);

            UVPaint.Create(hitInfo.hitGameObject,
            HitPos,
            Quaternion.FromToRotation(-Vector3.forward, hitInfo.hitNormal),
            hitDecal,
            UVPaint.DecalSize(1f)
            );
        }

        // Payment is decided by the touched object's layer, not by hitInfo.
        if (obj.layer == 9)
        {
            int val = PlayerPrefs.GetInt("money", 0);
            val += EARN_CASH;
            PlayerPrefs.SetInt("money", val);
            mMenu.UpdateMoneyCounter(val);
        }

        if (hitParticles) { Instantiate(hitParticles, contactPoint, Quaternion.identity); }
    }
}
