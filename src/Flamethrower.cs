/*
 * Drives a flamethrower from the Fire1 button. While the button is held, the flame object turns
 * toward the point under the pointer, and burnRate times a second three jittered rays paint burn
 * decals with UVPaint, spawn flames on what they hit and add EARN_CASH to the saved money for each
 * hit. Pressing Fire1 starts the looped flame sound on the shared AUDIO_SOURCE. Releasing it, or
 * disabling the component, stops the sound, hides the flame and resets the burn timer.
 */
using iRobi;
using UnityEngine;

public class Flamethrower : WeaponExtension
{
    public LayerMask layerMask;
    public LayerMask layerMaskBurns;

    public GameObject flameDirection;
    public GameObject burnDirection;

    public AudioClip flameSound;

    public Texture2D burnDecal;

    public GameObject flamesBurnPrefab;


    public float burnRate = 5;

    float waitTime;
    float currentWaitTime;

    Menu mMenu;
    Camera mCamera;
    AudioSource audioSource;

    private void Start()
    {
        mMenu = GameObject.Find("UI").GetComponent<Menu>();
        mCamera = Camera.main;
        audioSource = GameObject.Find("AUDIO_SOURCE").GetComponent<AudioSource>();

        // burnRate is bursts per second, so the default of 5 gives 0.2 s between bursts.
        waitTime = 1 / burnRate;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButton("Fire1"))
        {
            Vector3 aim = Vector3.zero;
            int aimDiffX = Random.Range(-10, 10);
            int aimDiffY = Random.Range(-10, 10);
            // The first touch is used on Android and the mouse on every other platform.
            if (Application.platform != RuntimePlatform.Android) {
                aim = Input.mousePosition;
            }
            if (Application.platform == RuntimePlatform.Android)
            {
                aim = Input.GetTouch(0).position;
            }

            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(aim);

            // The flame only turns when the centre ray hits layerMask within 100 units; on a miss
            // it keeps its last direction.
            if (Physics.Raycast(ray, out hit, 100, layerMask)) {
                

                flameDirection.transform.LookAt(hit.point);

                if (!flameDirection.activeInHierarchy)
                {
                    flameDirection.SetActive(true);
                }
            }
            
            // currentWaitTime starts at 0, so the first burst of the first press comes at once;
            // after a release it is reset to waitTime, and the next press waits a full interval.
            currentWaitTime -= Time.deltaTime;

            if (currentWaitTime <= 0) {
                currentWaitTime = waitTime;

                // The offsets add up across the three rays because aim is never reset, and integer
                // Random.Range excludes its maximum, so the third ray lands within -45..42 px in x
                // and -42..39 px in y of the pointer.
                for (int i = 0; i < 3; i++) {
                    aimDiffX = Random.Range(-15, 15);
                    aimDiffY = Random.Range(-14, 14);
                    aim.x += aimDiffX;
                    aim.y += aimDiffY;

                    ray = Camera.main.ScreenPointToRay(aim);

                    RaycastHit hit2;

                    if (Physics.Raycast(ray, out hit2, 100, layerMaskBurns))
                    {
                        // The decal is placed 10% of the way from the hit point toward the
                        // flamethrower, just off the surface.
                        Vector3 lerpPoints = Vector3.Lerp(hit2.point, transform.position, 0.1f);

                        UVPaint.Create(hit2.transform.root.gameObject,
                        lerpPoints,
                        Quaternion.FromToRotation(-Vector3.forward, hit2.normal),
                        burnDecal,
                        UVPaint.DecalSize(1));


                        // The flames spawn where this burn ray hit and are parented to that object
                        // so they move with it.
                        GameObject burns = Instantiate(flamesBurnPrefab, hit2.point, Quaternion.identity);
                        burns.transform.SetParent(hit2.transform);


                        // Money is read from and written back to PlayerPrefs on each hit, so the
                        // total persists and the menu counter shows it.
                        int currentMoney = PlayerPrefs.GetInt("money", 0);

                        currentMoney += EARN_CASH;

                        PlayerPrefs.SetInt("money", currentMoney);
                        mMenu.UpdateMoneyCounter(currentMoney);
                    }
                }
            }
        }

        if (Input.GetButtonDown("Fire1"))
        {
            audioSource.clip = flameSound;
            audioSource.loop = true;
            audioSource.Play();
        }
        if (Input.GetButtonUp("Fire1"))
        {
            audioSource.Stop();
            audioSource.loop = false;
            audioSource.clip = null;
            flameDirection.SetActive(false);
            currentWaitTime = waitTime;
        }

    }

    /// <summary>
    /// Repeats the release cleanup, so disabling the component mid-fire leaves no looping sound or
    /// visible flame.
    /// </summary>
    private void OnDisable()
    {

        audioSource.Stop();
        audioSource.loop = false;
        audioSource.clip = null;
        flameDirection.SetActive(false);

        currentWaitTime = waitTime;
    }
}
