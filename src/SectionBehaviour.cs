/*
 * Controls one collapsible store section made of a toggle, a title label, on/off graphics and a
 * grid of package items. Toggling the section writes SectionExpanded, which swaps the graphics,
 * shows or hides the items holder and asks PackageSelectorBuilder to lay out the sections table
 * again. SetSectionProperties writes the name in upper case, one frame later if no label is
 * assigned yet; an empty name removes the toggle. UpdateAligment prepares the grid shortly
 * afterwards from the first item's size.
 */
using System.Collections;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class SectionBehaviour : MonoBehaviour {

	[SerializeField] private UIToggle sectionToggle;
	public Transform itemsList;
	private UIWidget packageHolder;
	private UIGrid packageGrid;
	[SerializeField] private UILabel sectionName;
	[SerializeField] private UI2DSprite graphicOn;
	[SerializeField] private UI2DSprite graphicOff;
	public DLC.StoreSectionContentType ContentType;
	public bool ShowInFilter;

	private int _gridLayoutCellSize;
	private string _name;

    public UILabel TextColor;
    public UIToggle SectionToggle {
        get {
            return sectionToggle;
        }
    }

	/// <summary>
	/// Without a toggle, the section always reports itself as expanded.
	/// </summary>
	public bool SectionExpanded {
	    get {
	        if (sectionToggle != null) {
	            return sectionToggle.value;
	        }
            return true;
	    }
		set {
		    if (sectionToggle != null) {
		        sectionToggle.value = value;
		        graphicOn.enabled = value;
		        graphicOff.enabled = !value;

                if (FeatureManager.CurrentPuzzlesVersion ==
                    FeatureManager.AVAILABLE_VERSIONS.YOUR_JIGSAW_PUZZLES_ANDROID)
                { ChangeTextColor(); }
                
		        // The holder is active when the value is false, so a toggle value of true hides
		        // the items.
		        packageHolder.cachedGameObject.SetActive(!value);
                
                // Runs after the holder's visibility changes, so the table layout uses the new
                // state.
                PackageSelectorBuilder.instance.UpdateSectionsTable();
		    }
		}
	}

	void Awake(){
		packageHolder = itemsList.GetComponent<UIWidget>();
		packageGrid = itemsList.GetComponent<UIGrid>();
        if (
            FeatureManager.CurrentPuzzlesVersion == FeatureManager.AVAILABLE_VERSIONS.YOUR_JIGSAW_PUZZLES_ANDROID &&
            TextColor != null)
        {
            TextColor.color = Color.white; }
	}
	
	// Use this for initialization
	void Start () {
        if (sectionToggle != null) { 
		_gridLayoutCellSize = packageHolder.height;
		sectionToggle.onChange.Add(new EventDelegate(delegate
			{
				SectionExpanded = sectionToggle.value;
			}));
        }
    }	

	public void SetSectionProperties(string name, bool ShowInFilter, DLC.StoreSectionContentType ContentType){
	    // A null or empty name destroys the toggle's object and leaves the name, filter flag and
	    // content type unchanged.
	    if (string.IsNullOrEmpty(name) ) {
	        if (sectionToggle != null) {
	            Destroy(sectionToggle.gameObject);
			}
		} else {
			_name = name;
			this.ShowInFilter = ShowInFilter;
			this.ContentType = ContentType;
			// Without an assigned label, the name is written after the frame ends, using the first
			// UILabel found among the children, inactive ones included.
			if(sectionName == null)
				StartCoroutine( DelayedName(_name));
			else
				SetSectionName(name);
		}
	}

	public void UpdateAligment()
	{
	    // There is nothing to align without a holder or without items.
	    if (packageHolder == null 
            || packageHolder.cachedTransform == null 
            || packageHolder.cachedTransform.childCount == 0)
	    { return; }        

        // Invoke finds the method by this string, so it must match DelayedAligment's name.
        Invoke("DelayedAligment", 0.1f);
	}

	private void DelayedAligment()
	{
	    // The first child's localSize serves as the cell size for the whole grid.
	    UIManager.PrepareGrid(packageGrid,
	                          packageHolder.width,
	                          packageHolder.cachedTransform.GetChild(0).GetComponent<UIWidget>().localSize,
	                          false);
	}

	private IEnumerator DelayedName(string name){
		yield return new WaitForEndOfFrame();
		if(sectionName == null) {
            // Requires at least one UILabel among the children.
            sectionName = GetComponentsInChildren<UILabel>(true)[0];
        }
        SetSectionName(name);
	}

    private void SetSectionName(string name) {
        if (
            FeatureManager.CurrentPuzzlesVersion == 
            FeatureManager.AVAILABLE_VERSIONS.YOUR_JIGSAW_PUZZLES_ANDROID)
        {
            // For one specific FeatureManager version, the title gets the NGUI bold tag in front.
            sectionName.text = "[b]" + name.ToUpper();
        }
        else {
            sectionName.text = name.ToUpper();
        }      
    }

    void OnDestroy() {
        StopAllCoroutines();
    }

    private void ChangeTextColor()
    {
        if (TextColor != null)
        {
            if (graphicOn.enabled)
            {
                // When the on graphic is shown, the text is dimmed to an alpha of 150/255, about
                // 0.59; otherwise it is fully opaque.
                TextColor.alpha = 150/255.0f;
            }
            else
            {
                TextColor.alpha = 255 / 255.0f;
            }
        }
    }
}
