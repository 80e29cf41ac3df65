/*
 * While the fire button is held during play and the pointer is not over UI, casts a lightning
 * spell every frame from startPos toward the aimed point, and throws a random dummy limb around
 * when the ray hits. Separately, a timer limits how often a slightly jittered second ray paints a
 * burn decal and pays money. Releasing the button stops the spell in any game state. limbsList is
 * taken once, from the Dummy found at start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using DigitalRuby.ThunderAndLightning;
using iRobi;

public class WeaponElectro : WeaponExtension
{
    public LightningSpellScript Spell;
    public Transform startPos;
    public Texture2D burnDecal;
    public LayerMask layerMaskBurns;
    public float burnRate = 5f;

    Rigidbody[] limbsList;
    float waitTime;
    float currentWaitTime;
    Menu mMenu;
    Camera mCamera;
    AudioSource audioSource;

    // Use this for initialization
    void Start()
    {
        limbsList = FindObjectOfType<Dummy>().limbsRigidbody;

        mMenu = GameObject.Find("UI").GetComponent<Menu>();
        mCamera = Camera.main;
        audioSource = GameObject.Find("AUDIO_SOURCE").GetComponent<AudioSource>();
        // burnRate 5 gives 0.2 s between burns; currentWaitTime starts at 0, so the first held
        // frame burns at once.
        waitTime = 1f / burnRate;
    }

    // Update is called once per frame
    void Update()
    {

        if (GameManager.gameState == GAME_STATE.INPLAY)
        {

            if (Input.GetButton("Fire1"))
            {

                // The UI check builds a pointer at the mouse position and raycasts it against
                // every UI raycaster.
                PointerEventData pointer = new PointerEventData(EventSystem.current);
                pointer.position = Input.mousePosition;

                List<RaycastResult> raycastResults = new List<RaycastResult>();

                EventSystem.current.RaycastAll(pointer, raycastResults);

                bool notOverUI = true;
                // Any UI-layer (5) result under the pointer blocks the attack.
                if (raycastResults.Count > 0)
                {
                    foreach (RaycastResult hit in raycastResults)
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

                    Vector3 hitPos = Vector3.zero;

                    if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
                    {
                        hitPos = Input.mousePosition;
                    }
                    if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                    {
                        hitPos = Input.GetTouch(0).position;
                    }

                    // SpellStart is moved to startPos before each cast so the bolt starts from the
                    // weapon.
                    if (Spell.SpellStart != null)
                    {
                        Spell.SpellStart.transform.position = startPos.position;
                    }

                    Ray ray = Camera.main.ScreenPointToRay(hitPos);
                    RaycastHit hit;
                    Vector3 target;

                    //check if we have hit something in the game
                    if (Physics.Raycast(ray, out hit, Spell.MaxDistance, Spell.CollisionMask))
                    {
                        target = hit.point;

                        //random limb get forces to them, cuz its funnier
                        var rndLimb = Random.Range(0, limbsList.Length);
                        // Int Random.Range excludes its max, so each torque axis gets -50..49 and
                        // the upward force 3..8; the limb is picked at random, not by what the ray
                        // hit.
                        limbsList[rndLimb].AddTorque(Vector3.up * Random.Range(-50, 50), ForceMode.Impulse);
                        limbsList[rndLimb].AddTorque(Vector3.forward * Random.Range(-50, 50), ForceMode.Impulse);
                        limbsList[rndLimb].AddTorque(Vector3.right * Random.Range(-50, 50), ForceMode.Impulse);
                        limbsList[rndLimb].AddForce(Vector3.forward * Random.Range(-8, 8), ForceMode.Impulse);
                        limbsList[rndLimb].AddForce(Vector3.up * Random.Range(3, 9), ForceMode.Impulse);
                        limbsList[rndLimb].AddForce(Vector3.right * Random.Range(-8, 8), ForceMode.Impulse);

                    }
                    else
                    {
                        // On a miss the bolt aims at the far end of the ray, MaxDistance along it.
                        target = ray.origin + (ray.direction * Spell.MaxDistance);
                    }

                    // Direction is a unit vector from the bolt's start to the target.
                    Spell.Direction = (target - Spell.SpellStart.transform.position).normalized;

                    Spell.CastSpell();

                    //decrement wait timer
                    currentWaitTime -= Time.deltaTime;

                    // The cast above runs every frame, but only this timed block burns and pays;
                    // the timer is not reset on release, so leftover time carries over to the next
                    // press.
                    if (currentWaitTime <= 0)
                    {
                        currentWaitTime = waitTime;

                        RaycastHit hit1;
                        int randX = Random.Range(-6, 6);
                        int randY = Random.Range(-5, 5);

                        // The burn ray is jittered by -6..5 pixels in x and -5..4 in y so that
                        // repeated burns scatter.
                        hitPos.x += randX;
                        hitPos.y += randY;

                        //check if we have hit something in the game
                        ray = Camera.main.ScreenPointToRay(hitPos);

                        //multiple ways to be safe, but im using raycast 
                        if (Physics.Raycast(ray, out hit1, 100, layerMaskBurns))
                        {
                            //hit uv map, and render a decal onto the texture render
                            Vector3 HitPos = Vector3.Lerp(hit1.point, transform.position, 0.1f);

                            // This decal is pulled 10% toward the weapon's own position rather
                            // than the camera.
                            UVPaint.Create(hit1.transform.root.gameObject,
                                HitPos,
                                Quaternion.FromToRotation(-Vector3.forward, hit1.normal),
                                burnDecal,
                                UVPaint.DecalSize(1f)
                            );

                            // Every burn hit pays EARN_CASH, with no layer check.
                            int val = PlayerPrefs.GetInt("money", 0);
                            val += EARN_CASH;
                            PlayerPrefs.SetInt("money", val);
                            mMenu.UpdateMoneyCounter(val);
                        }
                    }
                }
            }
        }

        // This check sits outside the play-state test, so the spell stops on release in any state.
        if (Input.GetButtonUp("Fire1"))
        {
            Spell.StopSpell();
        }
    }
}
