/*
 * Lets the player add their own photos to the My Images set on Android and rebuilds that set from
 * disk. A native picker is given output paths for the image and its cover, named from the count of
 * existing jpg files. When a pick is reported, IsImageFromGalleryChosen reuses the same
 * imageIndex, so another pick must not start in between. A slide-out panel toggles with animations
 * and sprite swaps, and CreateMyImagesPackage builds the set once, restoring saved progress.
 */
using System.IO;

using DLC;
using DLC.Purchases;

using UnityEngine;
using UnityEngine.UI;

using Soomla.Store;

public class MyImagesGallery : MonoBehaviour
{
    public static MyImagesGallery Instance = null;

    string  GALLERY_FOLDER;
    string  COVERS_FOLDER;
    public bool isGalleryPanelShown;
    /// <summary>
    /// One-based number of the latest pick (file count plus one); the picture index used later is
    /// one less.
    /// </summary>
    int     imageIndex;
    public bool isImageAdded;

    [SerializeField] private Sprite[] cameraSprites;
    [SerializeField] private UIButton showPanelButton;

    /// <summary>
    /// CreateDirectory also creates missing parents, so this creates the gallery folder that
    /// openImagePicker lists.
    /// </summary>
    void Start()
    {
        isImageAdded        = false;
        isGalleryPanelShown = false;
        GALLERY_FOLDER      = FileUtils.CombinePath(Application.persistentDataPath, "Textures", "Packages", "MyImages");
        COVERS_FOLDER       = Path.Combine(GALLERY_FOLDER, "Covers");
        createDirectory(COVERS_FOLDER);
    }

    void Awake()
    {
        if(Instance != null)
        {
            Destroy(Instance); 
        }

        Instance = this;
    }
   
    public void OnOpenImageGalleryButton()
    {
        openImagePicker(false);
    }

    void openImagePicker(bool isCameraModeChosen)
    {
      // Example: with two jpg files present, imageIndex becomes 3, the file is MyImages_3.jpg and
      // the picture index used later is 2.
      int imagesCount = Directory.GetFiles(GALLERY_FOLDER, "*.jpg").Length;
      imageIndex      = imagesCount + 1;
      // Needs Content.MyImages to be set, so CreateMyImagesPackage must run first; the image and
      // its cover share this name in separate folders.
      string imageName   = Content.MyImages.Alias + "_" + imageIndex + ".jpg" ;

      // The picker receives the name of PackageSelectorBuilder's GameObject and the paths where it
      // writes the image and its cover.
      AndroidJavaObject galleryPicker = new AndroidJavaObject("com.gallery.myimagesgallery.MyImagesGallery", new object[]
      {
            PackageSelectorBuilder.instance.gameObject.name,
            Path.Combine(GALLERY_FOLDER, imageName),
            Path.Combine(COVERS_FOLDER, imageName)
      });

      galleryPicker.Call("startActivity", new object[]
      {
            getCurrentActivity(),
            isCameraModeChosen
      });
    }

    AndroidJavaObject getCurrentActivity()
    {
        AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity        = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
        return activity;
    }

    /// <summary>
    /// Relies on imageIndex from the latest openImagePicker call; the cover path is rebuilt to
    /// match the one given to the picker.
    /// </summary>
    public void IsImageFromGalleryChosen()
    {
        CloseGalleryPanel();
        PackageSelectorBuilder.instance.addImageToMyImagesPackage(imageIndex - 1, Path.Combine(COVERS_FOLDER, Content.MyImages.Alias + "_" + imageIndex + ".jpg"));
        isImageAdded = true;
    }

    void ShowGalleryPanel()
    {
        changeShowPanelButtonSprites();
        this.GetComponent<Animation>().Play("ShowGalleryPanel");
        isGalleryPanelShown = true;
    }

    public void CloseGalleryPanel()
    {
        changeShowPanelButtonSprites();
        this.GetComponent<Animation>().Play("HideGalleryPanel");
        isGalleryPanelShown = false;
    }

    /// <summary>
    /// Runs before isGalleryPanelShown flips, so it sets the sprites for the state being entered:
    /// indexes 0 and 1 when opening, 2 and 3 when closing; cameraSprites needs four entries.
    /// </summary>
    void changeShowPanelButtonSprites()
    {
        if(!isGalleryPanelShown)
        {
            showPanelButton.normalSprite2D  = cameraSprites[0];
            showPanelButton.pressedSprite2D = cameraSprites[1];
        }
        else
        {
            showPanelButton.normalSprite2D  = cameraSprites[2];
            showPanelButton.pressedSprite2D = cameraSprites[3];
        }
    }

    public static void CreateMyImagesPackage()
    {

        if (Content.MyImages == null)
        {
            Content.MyImages           = new PictureSet("MyImages", PictureSetType.MY_IMAGES);
            Content.MyImages.Name      = "My Images";
            Content.MyImages.Alias     = "MyImages";

            Content.MyImages.EnforceItemID(GoodOldPuzzlesStore.SET_MYIMAGES.ItemId);

            string path = FileUtils.CombinePath(Application.persistentDataPath, "Textures", "Packages", Content.MyImages.Alias);
            if (Directory.Exists(path))
            {
                // Pictures are recreated by count alone, as indexes 0 to count minus one, whatever
                // the file names are.
                int imagesCount = Directory.GetFiles(path, "*.jpg").Length;
                SavedGameFile[] savedGames = SaveGameManager.LoadSavedGamesList().ToArray();

                // For each index, the first save with this alias and image number whose picture is
                // found supplies that picture, with its status and rotation restored per
                // difficulty; otherwise a fresh Picture is added.
                for (int i = 0; i < imagesCount; i++)
                {
                    bool found = false;
                    foreach (SavedGameFile save in savedGames)
                    {
                        Picture savedPicture = DLC.Content.GetPictureByAliasAndIndex(save.packageCode, save.image);
                        if (save.packageCode.Equals(Content.MyImages.Alias) && save.image == i && savedPicture != null )
                        {
                            found = true;
                            if (save.completed)
                                savedPicture.SetStatus(save.difficulty, PictureStatusState.COMPLETED);
                            else
                                savedPicture.SetStatus(save.difficulty, PictureStatusState.STARTED);

                            savedPicture.SetRotationState(save.difficulty, save.rotation);
                            Content.MyImages.AddPicture(savedPicture);
                            break;
                        }
                    }

                    if (!found)
                    {

                        Picture pic = new Picture(Content.MyImages.Alias, i);
                        Content.MyImages.AddPicture(pic);
                    }
                }
            }

            // The set is marked available even when the folder is missing and it has no pictures.
            Content.MyImages.Status = PictureSetStatus.AVAILABLE;
        }
    }

    UnityEngine.UI.SpriteState changeSpriteState(UnityEngine.UI.SpriteState st, Sprite pressedSprite)
    {
        st.pressedSprite = pressedSprite;
        return st;
    }

    public void onShowGalleryPanelButton()
    {
        if(!isGalleryPanelShown)
        {
            ShowGalleryPanel();
        }
        else
        {
            CloseGalleryPanel();
        }
    }

    void createDirectory( string path)
    {
        if(!Directory.Exists( path))
        {
            Directory.CreateDirectory(path);
        }
    }

    public void OnOpenCameraButton()
    {
       openImagePicker(true);
    }
}
