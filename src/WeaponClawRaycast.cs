using UnityEngine;
using UnityEngine.EventSystems;
using iRobi;

/// <summary>
/// Holding fire scratches at the pointer on a timer, painting a decal and paying per hit.
/// </summary>
public class WeaponClawRaycast : WeaponExtension
{
    public LayerMask layerMask;
    public int forceHit = 10;
    public float clawRate = 5f;
    public Texture2D scratchDecal;
    public GameObject hitParticles;
    public AudioClip clawSound;
    public bool autoClaw;

    Menu mMenu;
    float waitTime;
    float currentWaitTime;
    Camera mCamera;
    AudioSource audioSource;

    // Use this for initialization
    void Start()
    {
        SetDefaults();
    }

    private void SetDefaults()
    {
        mMenu = GameObject.Find("UI").GetComponent<Menu>();
        mCamera = Camera.main;
        audioSource = GameObject.Find("AUDIO_SOURCE").GetComponent<AudioSource>();

        // Manual mode waits three times longer, e.g. clawRate 5 gives 0.2 s auto and 0.6 s manual;
        // clawRate 0 makes both infinite.
        if (autoClaw)
        {
            waitTime = 1f / clawRate;
        }
        else
        {
            //offset the wait for manually
            waitTime = 3f / clawRate;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.gameState == GAME_STATE.INPLAY)
        {
            if (Input.GetButton("Fire1"))
            {
                //if clicking over a game object like UI then dont perform a hit raycast
                if (!EventSystem.current.IsPointerOverGameObject())
                {
                    //decrement wait timer
                    currentWaitTime -= Time.deltaTime;

                    // Starts at 0, so the first frame of a press claws at once.
                    if (currentWaitTime <= 0)
                    {
                        currentWaitTime = waitTime;

                        Vector3 hitRayPos = Vector3.zero;
                        // Random.Range with ints excludes the max, so the jitter is -12 to 11
                        // pixels.
                        int randX = Random.Range(-12, 12);
                        int randY = Random.Range(-12, 12);

                        // The mouse is used everywhere but on phones, which use the first touch.
                        if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
                        {
                            hitRayPos = Input.mousePosition;
                        }

                        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                        {
                            // GetTouch(0) throws when there is no touch, so this relies on a touch
                            // being held while Fire1 is down.
                            hitRayPos = Input.GetTouch(0).position;
                        }

                        hitRayPos.x += randX;
                        hitRayPos.y += randY;

                        //check if we have hit something in the game
                        RaycastHit hit;
                        Ray ray = mCamera.ScreenPointToRay(hitRayPos);

                        //multiple ways to do this but im using rigidbody force
                        if (Physics.Raycast(ray, out hit, 100, layerMask))
                        {
                            //hit
                            Rigidbody rb = hit.transform.GetComponent<Rigidbody>();

                            if (rb != null)
                            {
                                rb.AddForce(transform.forward * forceHit, ForceMode.Impulse);
                            }

                            Vector3 HitPos = Vector3.Lerp(hit.point, mCamera.transform.position, 0.08f);

                            //slightly offset for a random hit look
                            Quaternion offset = Quaternion.FromToRotation(-Vector3.forward, hit.normal);
                            // A random spin about Z from 0 to 90 degrees on top of the surface-normal
                            // rotation, so the decal still lies on the surface.
                            offset = offset * Quaternion.AngleAxis(Random.Range(0f, 90f), Vector3.forward);

                            UVPaint.Create(hit.transform.root.gameObject,
                                HitPos,
                                offset,
                                scratchDecal,
                                UVPaint.DecalSize(1f)
                            );

                            Instantiate(hitParticles, hit.point, Quaternion.identity);

                            audioSource.PlayOneShot(clawSound);

                            //earn a bit of cash for claws as well!
                            if (hit.transform.gameObject.layer == 9)
                            {
                                int val = PlayerPrefs.GetInt("money", 0);
                                val += EARN_CASH;
                                PlayerPrefs.SetInt("money", val);
                                mMenu.UpdateMoneyCounter(val);
                            }
                        }
                    }
                }
            }

            // Resetting lets the next press claw immediately instead of waiting out the remaining
            // time.
            if (Input.GetButtonUp("Fire1"))
            {
                currentWaitTime = 0f;
            }
        }
    }
}
