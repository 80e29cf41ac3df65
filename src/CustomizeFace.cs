/*
 * Lets the player map a gallery photo onto the dummy's face: a preview object shows the photo on
 * two materials, a one-finger drag pans it, a scrollbar zooms it, and applying copies the result
 * onto the dummy's skinned mesh. InitCustomFace has to run first, because it caches the two
 * preview materials that Update, OnPickGalleryImage, OnScrollZoom, resetFace and applyCustomFace
 * all write to. Editing is switched on and off together with GameManager.gameState: MENU_VIEWS
 * while editing, and INPLAY once applyCustomFace or cancelCustom closes the preview. The texture
 * found at Start is kept so that resetFace can restore it.
 */
using DeadMosquito.AndroidGoodies;
using UnityEngine.UI;
using UnityEngine;
using TouchScript.Gestures.TransformGestures;
using UnityEngine.EventSystems;
using UnityEngine.UIElements;

public class CustomizeFace : MonoBehaviour
{

    public LayerMask touchLayerMask;

    public Camera faceCamera;

    public MeshRenderer customDummyMesh;

    public Vector2 textureTiling;

    public Vector2 textureOffset;

    public GameObject DummyFace;

    public Texture2D initTexture;
    public Texture2D customTexture;

    private Vector2 tilingXY;
    private Vector2 offsetXY;

    /// <summary>
    /// Ratio of the picked image's short side to its long side, reused by OnScrollZoom to keep the
    /// same aspect while zooming.
    /// </summary>
    private float adjustScale;

    /// <summary>
    /// Drag start in screen pixels, and the offset committed when the last drag ended; each new
    /// drag adds to lastOffset.
    /// </summary>
    private Vector2 initTouchPos;
    private Vector2 lastOffset;

    private bool editingEnabled = false;

    Material mMaterialFace;
    Material mMaterialBackground;

    void Start()
    {
        // Kept as the default face so resetFace can put it back; material slot 1 is the same slot
        // that applyCustomFace and resetFace write.
        initTexture = GameObject.FindGameObjectWithTag("dummy_mesh").GetComponent<SkinnedMeshRenderer>().materials[1].mainTexture as Texture2D;
    }

    void getFaceMaterial()
    {
        mMaterialBackground = customDummyMesh.materials[0];
        mMaterialFace = customDummyMesh.materials[1];
    }

    // Update is called once per frame
    void Update()
    {
        if (editingEnabled) {
            if (Input.touchCount == 1) 
            {
                Touch t = Input.GetTouch(0);
                
                RaycastHit hit;
                Ray ray = faceCamera.ScreenPointToRay(t.position);

                // Only touches whose ray hits a collider in touchLayerMask within 10 units of the
                // face camera move the texture.
                if (Physics.Raycast(ray, out hit, 10, touchLayerMask))
                {
                    Debug.Log(hit.collider.name);

                    if (t.phase == TouchPhase.Began) {
                        initTouchPos = t.position;
                    }

                    // Offset is start minus current position, times 0.0006, plus the committed
                    // offset: a 500 px drag to the left adds 0.3 to x, and dragging right makes it
                    // smaller.
                    Vector2 distanceTouch = initTouchPos - t.position;

                    offsetXY.x = distanceTouch.x * 0.0006f;
                    offsetXY.y = distanceTouch.y * 0.0006f;

                    offsetXY = offsetXY + lastOffset;

                    mMaterialFace.mainTextureOffset = offsetXY;
                    mMaterialBackground.mainTextureOffset = offsetXY;

                    // Committing here lets the next drag continue from where this one stopped
                    // instead of snapping back to the old offset.
                    if (t.phase == TouchPhase.Ended) {
                        lastOffset = offsetXY;
                    }
                }
            }

            textureOffset = mMaterialFace.mainTextureOffset;
        }
    }

    public void InitCustomFace() {
        getFaceMaterial();

        DummyFace.SetActive(true);
        editingEnabled = true;
        GameManager.gameState = GAME_STATE.MENU_VIEWS;
    }

    public void resetFace()
    {
        customTexture = null;

        Material material = GameObject.FindGameObjectWithTag("dummy_mesh").GetComponent<SkinnedMeshRenderer>().materials[1];

        // Restores the texture cached at Start and clears any pan or zoom applied to the dummy's
        // face slot.
        material.mainTexture = initTexture;
        material.mainTextureOffset = Vector2.zero;
        material.mainTextureScale = Vector2.one;

        mMaterialBackground.mainTexture = initTexture;
        mMaterialFace.mainTexture = initTexture;
    }

    public void cancelCustom() {
        DummyFace.SetActive(false);
        GameManager.gameState = GAME_STATE.INPLAY;
        editingEnabled = false;
    }

    public void applyCustomFace() {
        DummyFace.SetActive(false);

        // Without a picked image the dummy keeps its current face, and only the preview closes.
        if (customTexture != null) {
            Material material = GameObject.FindGameObjectWithTag("dummy_mesh").GetComponent<SkinnedMeshRenderer>().materials[1];

            material.mainTexture = customTexture;

            // Scale and offset come from the preview face material, so the dummy shows the same
            // crop as the preview.
            material.mainTextureScale = mMaterialFace.mainTextureScale;
            material.mainTextureOffset = mMaterialFace.mainTextureOffset;
        }

        GameManager.gameState = GAME_STATE.INPLAY;
        editingEnabled = false;
    }

    public void OnPickGalleryImage()
    {
        
        bool loadImageDataAsynchronously = true;
        ImageResultSize desiredMaximumImageSize = ImageResultSize.Max512;


        // On success the picked image replaces the preview texture; on failure or cancel only a
        // toast is shown.
        AGGallery.PickImageFromGallery(selectedImage => {
            // Image successfully picked from gallery or camera
            Texture2D selectedTexture = selectedImage.LoadTexture2D();

            string info = string.Format("{0} was loaded from gallery with size {1}x{2}", selectedImage.OriginalPath, selectedTexture.width, selectedTexture.height);
            AGUIMisc.ShowToast(info, AGUIMisc.ToastLength.Short);
            Debug.Log(info);
            
            customTexture = selectedTexture;

            // Scales the long axis to 1 and the short one to short/long: a 384x512 portrait gives
            // (1, 0.75), a 512x256 landscape gives (0.5, 1), and a square takes the else branch
            // with (1, 1).
            if (customTexture.height > customTexture.width)
            {              
                adjustScale = (float)customTexture.width / customTexture.height;

                mMaterialFace.mainTextureScale = new Vector2(1, adjustScale);
                mMaterialBackground.mainTextureScale = new Vector2(1, adjustScale);
            }
            else {
                adjustScale = (float)customTexture.height / customTexture.width;

                mMaterialFace.mainTextureScale = new Vector2(adjustScale, 1);
                mMaterialBackground.mainTextureScale = new Vector2(adjustScale, 1);
            }

            mMaterialBackground.mainTexture = customTexture;
            mMaterialFace.mainTexture = customTexture;
            // Frees assets that nothing references any more after the texture swap.
            Resources.UnloadUnusedAssets();

        }
        , 
        errorMessage => {
            // Could not load image from gallery
            AGUIMisc.ShowToast("Cancelled picking image from gallery: " + errorMessage, AGUIMisc.ToastLength.Short);
        },
        desiredMaximumImageSize,
        loadImageDataAsynchronously);
        
    }

    public void OnScrollZoom(Scrollbar scrollbar) {
        // The scrollbar's 0 to 1 value maps to a scale of 0 to 2, keeping the aspect from the
        // pick: with adjustScale 0.75 on a portrait image, 0.5 gives (1, 0.75) and 0.25 gives
        // (0.5, 0.375).
        float scaleVal = scrollbar.value * 2;

        if (customTexture.height > customTexture.width)
        {
            mMaterialFace.mainTextureScale = new Vector2(scaleVal, scaleVal * adjustScale);
            mMaterialBackground.mainTextureScale = new Vector2(scaleVal, scaleVal * adjustScale);
        }
        else {
            mMaterialFace.mainTextureScale = new Vector2(scaleVal * adjustScale, scaleVal);
            mMaterialBackground.mainTextureScale = new Vector2(scaleVal * adjustScale, scaleVal);
        }
    }
}
