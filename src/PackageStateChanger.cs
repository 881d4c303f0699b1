/*
 * Filters store packages by two switchable flags, downloaded and favorite, which combine into one
 * state. ChangePackagesState ensures the flags exist and updates one of them. If no picture set
 * matches the new state, it reverts that flag and shows an info dialog; otherwise it shows and
 * hides packages and sections in the UI and updates the package holder. All state is static and
 * shared by every caller.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DLC;
using System;

public static class PackageStateChanger
{
    public delegate void FILTER_BUTTON(string message);
    public static FILTER_BUTTON callback;

    public enum FILTERS_STATE { DOWNLODABLE, FAVORITE, BOTH_MODES, UNKNOWN }

    /// <summary>
    /// Holds only the DOWNLODABLE and FAVORITE flags; getCurrentState reads both, so FillDictionary
    /// must have run first.
    /// </summary>
    private static Dictionary<FILTERS_STATE, bool> FiltersDictionary = new Dictionary<FILTERS_STATE, bool>();    
    private static FILTERS_STATE CurrentFilterState = FILTERS_STATE.UNKNOWN;

    public static string DialogBoxMessage {
        get {
            switch (CurrentFilterState)
            {
                case FILTERS_STATE.DOWNLODABLE:
                    return "Sorry, you are not downloaded any package";                    
                case FILTERS_STATE.FAVORITE:
                    return "Sorry, you have not added any package to your favorite ones";
                case FILTERS_STATE.BOTH_MODES:
                    return "Sorry, you do not have any package downloaded and added to your favorite ones";
                default:
                    return string.Empty;
            }
        }
    }
    public static void FillDictionary()
    {
        // Filling only when empty keeps the flags across calls until ClearFiltersDictionary resets
        // them.
        if (FiltersDictionary.Count == 0)
        {
            FiltersDictionary.Add(FILTERS_STATE.DOWNLODABLE, false);
            FiltersDictionary.Add(FILTERS_STATE.FAVORITE, false);
        }
    }
    public static void ClearFiltersDictionary()
    {
        FiltersDictionary.Clear();
    }
    public static bool needShowDialogBox()
    {
        bool checkState = false;
        // Returns true when no picture set matches, including when there are none. Under UNKNOWN
        // nothing is checked, so it also returns true, which is why the caller excludes UNKNOWN.
        foreach (var pictureSet in Content.Instance.PictureSets.Values)
        {
            switch (CurrentFilterState)
            {
                case FILTERS_STATE.BOTH_MODES:                    
                    checkState = pictureSet.Status == PictureSetStatus.AVAILABLE && pictureSet.PackageFavorite;
                    break;
                case FILTERS_STATE.DOWNLODABLE:                    
                    checkState = pictureSet.Status == PictureSetStatus.AVAILABLE;
                    break;
                case FILTERS_STATE.FAVORITE:                    
                    checkState = pictureSet.PackageFavorite;
                    break;
                default:
                    break;
            }
            if (checkState)
            {
                break;
            }
        }
        return !checkState;
    }
    public static void ChangePackagesState(FILTERS_STATE state, bool needShowPackages, FILTER_BUTTON callback = null)
    {
        // The handler is added to the shared static delegate only for this call and removed
        // afterwards.
        PackageStateChanger.callback += callback;
        try
        {
            FillDictionary();
            UpdateFiltersState(state, needShowPackages);

            if (needShowDialogBox() && CurrentFilterState != FILTERS_STATE.UNKNOWN)
            {
                // Only the requested flag is turned back off, so the filter the user chose is
                // undone.
                FiltersDictionary[state] = false;
                DialogBox.GeneratorBehaviour.CreateInfoDialogBox(DialogBoxMessage);
                if (callback != null)
                {
                    // Given an empty string when the filter was refused.
                    callback.Invoke(string.Empty);
                }
                PackageStateChanger.callback -= callback;
            }
            else
            {
                RebuildPackagesInScene();
            }
        }
        catch (Exception exception)
        {
            // Errors are logged and not rethrown, so the caller carries on.
            Debug.LogException(exception);
        }
        PackageStateChanger.callback -= callback;
    }
    public static void RebuildPackagesInScene()
    {
        // Passing true includes inactive sections, so sections hidden by an earlier filter can be
        // shown again.
        List<SectionBehaviour> listSections = ((UIManager.Instance).GetComponentsInChildren<SectionBehaviour>(true)).ToList<SectionBehaviour>();
        foreach(SectionBehaviour section in listSections)
        {
            ChangePackagesActiveState(section);
        }
        PackageSelectorBuilder.instance.UpdatePackagesHolder();
    }
    private static void UpdateFiltersState(FILTERS_STATE state, bool needShowPackages)
    {
        FiltersDictionary[state] = needShowPackages;
        CurrentFilterState = getCurrentState();
    }
    private static FILTERS_STATE getCurrentState()
    {
        // Both flags on gives BOTH_MODES, exactly one gives that mode, and both off gives UNKNOWN,
        // which shows everything.
        if (FiltersDictionary[FILTERS_STATE.DOWNLODABLE] && FiltersDictionary[FILTERS_STATE.FAVORITE])
        {
            return FILTERS_STATE.BOTH_MODES;
        }
        if (FiltersDictionary[FILTERS_STATE.DOWNLODABLE] && !FiltersDictionary[FILTERS_STATE.FAVORITE])
        {
            return FILTERS_STATE.DOWNLODABLE;
        }
        if (!FiltersDictionary[FILTERS_STATE.DOWNLODABLE] && FiltersDictionary[FILTERS_STATE.FAVORITE])
        {
            return FILTERS_STATE.FAVORITE;
        }
        return FILTERS_STATE.UNKNOWN;
    }
    /// <summary>
    /// Returns false with no change when any favorite exists. Otherwise it turns the favorite flag
    /// off and rebuilds, which needs FillDictionary to have run first.
    /// </summary>
    public static bool NeedDisableFavoriteMode()
    {
        foreach (PictureSet pictureSet in Content.Instance.PictureSets.Values) {
            if (pictureSet.PackageFavorite) {
                return false;
            }
        }

        UpdateFiltersState(FILTERS_STATE.FAVORITE, false);
        RebuildPackagesInScene();
        return true;
    }
    private static void ChangePackagesActiveState(SectionBehaviour section)
    {
        // Per-package filtering covers only set sections not marked ShowInFilter.
        if (section.ContentType == StoreSectionContentType.SET && !section.ShowInFilter)
        {
            List<PackageBehavior> listPackages = (section.itemsList.GetComponentsInChildren<PackageBehavior>(true)).ToList<PackageBehavior>();
            int totalPackages = listPackages.Count;
            int inactivePackages = 0;
            foreach(PackageBehavior package in listPackages)
            {
                bool toSetActive = true;
                switch (CurrentFilterState)
                {
                    case FILTERS_STATE.BOTH_MODES:
                        toSetActive = package.PackageFavorite && package.isPackageAvailable;                        
                        break;
                    case FILTERS_STATE.DOWNLODABLE:
                        toSetActive = package.isPackageAvailable;
                        break;
                    case FILTERS_STATE.FAVORITE:
                        toSetActive = package.PackageFavorite;
                        break;
                    default:
                        toSetActive = true;
                        break;
                }
                if (!toSetActive)
                {
                    inactivePackages += 1;
                }
                package.gameObject.SetActive(toSetActive);                
            }

            // The section hides when every package is hidden; a section with no packages gives 0
            // >= 0 and hides too.
            bool toSetSectionInactive = (inactivePackages) >= totalPackages;
            section.gameObject.SetActive(!toSetSectionInactive);
        }
        else if (section.ContentType == StoreSectionContentType.BANNER) {
            // While a filter is active, a banner shows only if marked ShowInFilter; with no filter
            // every banner shows.
            if (CurrentFilterState != FILTERS_STATE.UNKNOWN) {
                section.gameObject.SetActive(section.ShowInFilter);
            } else {
                section.gameObject.SetActive(true);
            }
        }
        // Runs once per section on each rebuild.
        PackageSelectorBuilder.instance.UpdateBoxColliders();
    }
}
