/*
 * Fires a timed shot while the fire button is held during play and the pointer is not over UI.
 * Each shot casts one jittered ray from the screen point. On a hit it paints a bullet decal, casts
 * pelletCount scattered rays from the camera toward that point for particles and impulses, plays
 * the shot sound once and pays money for layer 9 targets. Releasing the button clears the timer,
 * so the next press fires at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using iRobi;

public class WeaponShotgunRay : WeaponExtension
{
    public LayerMask layerMask;
    public int forceHit = 10;
    public float fireRate = 5f;
    public int pelletCount = 1;
    public Texture2D bulletDecal;
    public GameObject hitParticles;
    public AudioClip shotSound;
    public bool autoFire;

    Menu mMenu;
    float waitTime;
    float currentWaitTime;
    Camera mCamera;
    AudioSource audioSource;
    Transform shotDir;

    // Use this for initialization
    void Start()
    {
        SetDefaults();
    }

    private void SetDefaults() {
        mMenu = GameObject.Find("UI").GetComponent<Menu>();
        mCamera = Camera.main;
        audioSource = GameObject.Find("AUDIO_SOURCE").GetComponent<AudioSource>();
        // shot_direction is a scene transform used as an aiming helper; each pellet re-aims it.
        shotDir = GameObject.Find("shot_direction").transform;

        if (autoFire)
        {
            // fireRate 5 gives 0.2 s between shots with autoFire and 0.6 s without, which slows
            // held manual firing.
            waitTime = 1f / fireRate;
        }
        else
        {
            //offset the wait for manually
            waitTime = 3f / fireRate;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.gameState == GAME_STATE.INPLAY)
        { 
            if (Input.GetButton("Fire1"))
            {
                PointerEventData pointer = new PointerEventData(EventSystem.current);
                pointer.position = Input.mousePosition;

                List<RaycastResult> raycastResults = new List<RaycastResult>();

                EventSystem.current.RaycastAll(pointer, raycastResults);

                // Any result on layer 5 marks the pointer as over UI, together with the
                // IsPointerOverGameObject test below.
                bool notOverUI = true;
                if (raycastResults.Count > 0)
                {
                    foreach(RaycastResult hit in raycastResults)
                    {
                        //if found game ui then we can ignore / let the user interact hopefully
                        if (hit.gameObject.layer == 5)
                        {
                            Debug.Log("Hit UI Obj!");
                            notOverUI = false;
                        }
                    }
                }


                //if clicking over a game object like UI then dont perform a hit raycast
                if (!EventSystem.current.IsPointerOverGameObject() && notOverUI)
                {
                    //decrement wait timer
                    currentWaitTime -= Time.deltaTime;

                    // currentWaitTime starts at 0 and is reset to 0 on release, so the first frame
                    // of a press fires.
                    if (currentWaitTime <= 0)
                    {
                        currentWaitTime = waitTime;

                        Vector3 hitRayPos = Vector3.zero;
                        // Int Random.Range excludes its max, so the aim point shifts by -12..11
                        // pixels on each axis.
                        int randX = Random.Range(-12, 12);
                        int randY = Random.Range(-12, 12);

                        if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
                        {
                            hitRayPos = Input.mousePosition;
                        }

                        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                        {
                            hitRayPos = Input.GetTouch(0).position;
                        }

                        hitRayPos.x += randX;
                        hitRayPos.y += randY;

                        //check if we have hit something in the game
                        RaycastHit hit;
                        Ray ray = mCamera.ScreenPointToRay(hitRayPos);

                        //multiple ways to be safe, but im using raycast 
                        if (Physics.Raycast(ray, out hit, 100, layerMask))
                        {
                            //hit uv map, and render a decal onto the texture render
                            Vector3 HitPos = Vector3.Lerp(hit.point, mCamera.transform.position, 0.08f);

                            // The decal comes only from this main ray, at size 1.5 and 8% toward
                            // the camera; pellets add no decals.
                            UVPaint.Create(hit.transform.root.gameObject,
                                HitPos,
                                Quaternion.FromToRotation(-Vector3.forward, hit.normal),
                                bulletDecal,
                                UVPaint.DecalSize(1.5f)
                            );

                            // One ray per pellet.
                            for (int i = 0; i < pelletCount; i++)
                            {
                                //random trail hit effect
                                shotDir.LookAt(hit.point);
                                // Slerp moves 5% of the way from the aim direction toward a random
                                // unit direction, which gives a small cone of spread.
                                Vector3 shotDirectionRand = Vector3.Slerp(shotDir.forward, Random.onUnitSphere, 0.05f);
                                // Pellet rays start at the camera, so they can hit something other
                                // than the main ray's target.
                                Ray ray_r = new Ray(mCamera.transform.position, shotDirectionRand);

                                RaycastHit hit_r;

                                if (Physics.Raycast(ray_r, out hit_r, 100, layerMask))
                                {
                                    Instantiate(hitParticles, hit_r.point, Quaternion.identity);

                                    Rigidbody rb = hit_r.transform.GetComponent<Rigidbody>();

                                    if (rb != null)
                                    {
                                        // The push uses this weapon's forward axis, not the pellet
                                        // direction, so every pellet pushes the same way.
                                        rb.AddForce(transform.forward * forceHit, ForceMode.Impulse);
                                    }
                                }
                            }

                                // The sound plays once per shot, not once per pellet.
                                audioSource.PlayOneShot(shotSound);

                            //earn a bit of cash
                            if (hit.transform.gameObject.layer == 9)
                            {
                                // Payment depends only on the main ray's target being on layer 9,
                                // once per shot however many pellets hit.
                                int val = PlayerPrefs.GetInt("money", 0);
                                val += EARN_CASH;
                                PlayerPrefs.SetInt("money", val);
                                mMenu.UpdateMoneyCounter(val);
                            }
                        }
                    }
                }
            }

            if (Input.GetButtonUp("Fire1"))
            {
                currentWaitTime = 0f;
            }
        }
    }
}
