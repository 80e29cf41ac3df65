using UnityEngine;
using UnityEngine.EventSystems;
using iRobi;

/// <summary>
/// Click attack that launches one of two hands at random toward the hit point; an animation event
/// applies the hit.
/// </summary>
public class WeaponPunch : WeaponExtension
{
    public LayerMask layerMask;
    public int forceHit = 10;
    public float speed = 10.0f;
    public AudioClip[] hitSounds;
    public Texture2D hitDecal;
    public GameObject hitParticles;
    public GameObject handR;
    public GameObject handL;
    public Transform startR;
    public Transform startL;

    Menu mMenu;
    RaycastHit holdHit;
    bool attackingR;
    bool attackingL;
    Camera mCamera;
    AudioSource audioSource;
    int trigCount = 0;

	// Use this for initialization
	void Start () {

        mMenu = GameObject.Find("UI").GetComponent<Menu>();
        mCamera = Camera.main;
        audioSource = GameObject.Find("AUDIO_SOURCE").GetComponent<AudioSource>();
    }
	
	// Update is called once per frame
	void Update () {
        if (GameManager.gameState == GAME_STATE.INPLAY)
        {

            if (Input.GetButtonDown("Fire1"))
            {

                //if clicking over a game object like UI then dont perform a hit raycast
                if (!EventSystem.current.IsPointerOverGameObject())
                {

                    Vector3 hitPos = Vector3.zero;

                    if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
                    {
                        hitPos = Input.mousePosition;
                    }
                    if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                    {
                        hitPos = Input.GetTouch(0).position;
                    }

                    RaycastHit hit;

                    //looking at uv renderer gizmo, we click the UV map
                    Ray ray = mCamera.ScreenPointToRay(hitPos);

                    //multiple ways to be safe, but im using raycast 
                    if (Physics.Raycast(ray, out hit, 100, layerMask))
                    {
                        holdHit = hit;

                        // Int Range excludes 2, so right and left are each picked half the time.
                        var randAttackType = Random.Range(0, 2);

                        // Both flags can be true if a second click picks the other hand before
                        // attackHit runs.
                        if (randAttackType == 0)
                        {
                            handR.transform.position = startR.position;
                            handR.transform.LookAt(hit.point);
                            attackingR = true;
                        }
                        else
                        {
                            handL.transform.position = startL.position;
                            handL.transform.LookAt(hit.point);
                            attackingL = true;
                        }
                    }
                }
            }

            // The hand keeps moving forward until attackHit clears the flag.
            if (attackingR)
            {
                //move hand forward at speed
                float step = speed * Time.deltaTime;
                handR.transform.Translate(Vector3.forward * step, Space.Self);
            }

            if (attackingL)
            {
                //move hand forward at speed
                float step = speed * Time.deltaTime;
                handL.transform.Translate(Vector3.forward * step, Space.Self);
            }
        }
    }

    //called via anim event
    public void attackHit()
    {
        // The guard stops a stray animation event from paying or painting without an active punch.
        if (attackingR || attackingL)
        {

            //apply damage force, adjust this for damage
            Rigidbody rb = holdHit.transform.GetComponent<Rigidbody>();

            if (rb != null)
            {
                rb.AddForce(transform.forward * forceHit, ForceMode.Impulse);
            }

            // hitSounds must not be empty, or indexing throws.
            audioSource.PlayOneShot(hitSounds[Random.Range(0, hitSounds.Length)]);

            //reset hands back off screen
            handR.transform.position = startR.position;
            // Both hands are reset, whichever one was punching.
            handL.transform.position = startL.position;

            //earn a bit of cash
            int val = PlayerPrefs.GetInt("money", 0);
            val += EARN_CASH;
            PlayerPrefs.SetInt("money", val);
            mMenu.UpdateMoneyCounter(val);

            //load in a little so it doesnt look like its through the wall
            Vector3 HitPos = Vector3.Lerp(holdHit.point, mCamera.transform.position, 0.09f);

            //render the UV map, with the hit
            UVPaint.Create(holdHit.transform.root.gameObject,
                HitPos,
                Quaternion.FromToRotation(-Vector3.forward, holdHit.normal),
                hitDecal,
                UVPaint.DecalSize(1f)
            );

            Instantiate(hitParticles, holdHit.point, Quaternion.identity);
        }

        // Cleared even when no punch was active, so hands always stop moving here.
        attackingR = false;
        attackingL = false;
    }
}
