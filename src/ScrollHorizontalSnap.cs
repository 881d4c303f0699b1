/*
 * Keeps a horizontal scroll view snapped to its child screens, tracks which screen is centred
 * (numbered from 1), reports changes to UIManager and refreshes textures for the current screen.
 * Every frame, Update checks whether a drag with momentum has just come to rest, which triggers a
 * texture reload, and reads the centred child's sibling index to update CurrentScreen.
 * JumpToScreen loads textures first, then after half a second forces centring on the chosen child
 * and reports the new position. Textures go through one TexturesManager, created lazily over the
 * first child.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class ScrollHorizontalSnap : MonoBehaviour
{
    [SerializeField] private UIGrid packagesGrid;
    public bool isPositionEnded = true;
    public GameObject PositionListener;
    public float SnapSpeed = 10f;
    public int Screens = 1;
    public float InertiaCutoffMagnitude = 600f;
    public int CurrentScreen = 1;
    public int StartingScreen = 1;

    private bool _wasScrolling = false;
    private UIScrollView scrollView;
    private bool _reported;
    private TexturesManager texturesManager;
    private UICenterOnChild centerScroll;


    private void Awake()
    {
        centerScroll = GetComponentInChildren<UICenterOnChild>();
        scrollView = GetComponent<UIScrollView>();
    }

    public void UpdateSnapinfo(int size)
    {
        Screens = size;

        // The new size is reported and used as the target screen, so the view jumps to the last
        // screen; a size of 5 centres sibling index 4.
        UIManager.Instance.OnScrollerPositionChanged(Screens);
        JumpToScreen(Screens);
    }

    private void Start()
    {
        if (PuzzleDifficultySlider.isInitilize)
        {
            PositionChanged();
        }
            // The stop handler passes 0, which UpdateScrollerTextures replaces with CurrentScreen.
            scrollView.onStoppedMoving += onScrollStoppedMoving;
        if (CurrentScreen > 1)
        {
            JumpToScreen(CurrentScreen);
        }
    }

    void Update()
    {
        LoadTexturesOnStopScrolling();
        GetCurrentCenter();
    }


    public void ChangeCurrentScreen(int screen)
    {
        CurrentScreen = screen;
    }

    private void LoadTexturesOnStopScrolling()
    {
        try
        {
            // The flag is set only while dragging with momentum, so textures reload once, on the
            // first frame with zero momentum and no drag.
            if (scrollView.currentMomentum.magnitude > 0 && scrollView.isDragging)
            {
                _wasScrolling = true;
            }

            if (_wasScrolling)
            {
                if (scrollView.currentMomentum.magnitude == 0 && !scrollView.isDragging)
                {
                    _wasScrolling = false;
                    UpdateScrollerTextures(CurrentScreen);
                }
            }
        }
        catch
        {
            // if we destroyed picture
        }
    }


    public void GetCurrentCenter()
    {
        // Screens count from 1, so sibling index 2 gives screen 3; PositionChanged runs only when
        // that number differs.
        if (centerScroll.centeredObject != null)
            if (centerScroll.centeredObject.transform.GetSiblingIndex() + 1 != CurrentScreen)
            {
                CurrentScreen = centerScroll.centeredObject.transform.GetSiblingIndex() + 1;
                PositionChanged();
            }
    }


    public void PositionChanged()
    {
        if (PositionListener != null)
        {
            // Reported only when a listener is assigned, while _reported is set either way.
            UIManager.Instance.OnScrollerPositionChanged(CurrentScreen);
        }
        _reported = true;
    }

    private void onScrollStoppedMoving()
    {
        UpdateScrollerTextures(0);
    }

    public void UpdateScrollerTextures(int screen)
    {
        if (texturesManager == null)
        {
            texturesManager = new TexturesManager(gameObject.transform.GetChild(0).gameObject);
        }

        // A screen of 0 means the current screen.
        if (screen == 0) screen = CurrentScreen;
        
        texturesManager.UpdateTextures(screen);
    }

    public void UpdateTextureManager()
    {
        if (texturesManager == null)
        {
            texturesManager = new TexturesManager(gameObject.transform.GetChild(0).gameObject);
        }

        texturesManager.UpdateList();
    }

    

    public void JumpToScreen(int screen, bool needPlayShowCaseAnimation = false)
    {
        UpdateScrollerTextures(screen);
        StartCoroutine(_showLastPicture(screen, needPlayShowCaseAnimation));
    }

    IEnumerator _showLastPicture(int screen, bool needPlayShowCaseAnimation = false)
    {
        yield return new WaitForSeconds(0.5f);
        centerScroll.Recenter();

        var defaultSpeed = centerScroll.springStrength;
        // The spring strength is raised just for the CenterOn call and restored right after it.
        centerScroll.springStrength = 10000;
        
        // screen must lie between 1 and the first child's child count; subtracting 1 turns it into
        // a sibling index.
        centerScroll.CenterOn(transform.GetChild(0).GetChild(screen - 1));
        centerScroll.springStrength = defaultSpeed;
        CurrentScreen = screen;

        PositionChanged();
        UIManager.Instance.PlayShowCaceAnimation(needPlayShowCaseAnimation);
    }
}
