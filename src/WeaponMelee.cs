using UnityEngine;
using UnityEngine.EventSystems;
using iRobi;

/// <summary>
/// Click attack: moves to the hit point and plays an animation whose event calls attackHit.
/// </summary>
public class WeaponMelee : WeaponExtension
{
    public LayerMask layerMask;
    public int forceHit = 10;
    public AudioClip hitSound;
    public Texture2D hitDecal;

    Camera mCamera;
    AudioSource audioSource;
    public GameObject hitParticles;
    RaycastHit holdHit;
    bool attacking;
    Vector3 initPos;
    Menu mMenu;

    // Use this for initialization
    void Start()
    {
        SetDefaults();
        // The rest position is recorded once; attackHit returns here after each strike.
        initPos = transform.position;
        mMenu = GameObject.Find("UI").GetComponent<Menu>();
    }

    private void SetDefaults()
    {
        mCamera = Camera.main;
        audioSource = GameObject.Find("AUDIO_SOURCE").GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.gameState == GAME_STATE.INPLAY)
        {
            // Fires only on press, so holding does not repeat.
            if (Input.GetButtonDown("Fire1"))
            {
                //if clicking over a game object like UI then dont perform a hit raycast
                if (!EventSystem.current.IsPointerOverGameObject())
                {

                    RaycastHit hit;

                    Vector3 hitPos = Vector3.zero;
                    // randX and randY are never applied to hitPos here.
                    int randX = Random.Range(-4, 4);
                    int randY = Random.Range(-4, 4);

                    if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
                    {
                        hitPos = Input.mousePosition;
                    }

                    if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                    {
                        hitPos = Input.GetTouch(0).position;
                    }

                    //looking at uv renderer gizmo, we click the UV map
                    Ray ray = mCamera.ScreenPointToRay(hitPos);

                    //multiple ways to be safe, but im using raycast 
                    if (Physics.Raycast(ray, out hit, 100, layerMask))
                    {
                        //hit uv map, and render a decal onto the texture render
                        holdHit = hit;

                        Attack();
                    }
                }
            }
        }
    }

    void Attack()
    {
        attacking = true;

        // Rotation is reset to identity, so the force below pushes along world forward.
        transform.SetPositionAndRotation(holdHit.point, Quaternion.identity);

        GetComponent<Animation>().Play();
    }

    //animation event hook
    public void attackHit()
    {
        //apply damage force, adjust this for damage
        Rigidbody rb = holdHit.transform.GetComponent<Rigidbody>();

        if (rb != null)
        {
            rb.AddForce(transform.forward * forceHit, ForceMode.Impulse);
        }

        //load in a little so it doesnt look like its through the wall
        Vector3 HitPos = Vector3.Lerp(holdHit.point, mCamera.transform.position, 0.09f);

        //render the UV map, with the hit
        UVPaint.Create(holdHit.transform.root.gameObject,
            HitPos,
            Quaternion.FromToRotation(-Vector3.forward, holdHit.normal),
            hitDecal,
            UVPaint.DecalSize(1f)
        );

        audioSource.PlayOneShot(hitSound);

        attacking = false;

        transform.position = initPos;

        //earn a bit of cash
        int val = PlayerPrefs.GetInt("money", 0);
        val += EARN_CASH;
        PlayerPrefs.SetInt("money", val);
        mMenu.UpdateMoneyCounter(val);

        Instantiate(hitParticles, holdHit.point, Quaternion.identity);

    }
}
