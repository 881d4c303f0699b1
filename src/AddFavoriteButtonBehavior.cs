using DLC;
using UnityEngine;

/// <summary>
/// The favourite toggle of the open package: it shows whether the package is a favourite, and
/// turning it marks or unmarks the package, its tile and the favourite filter.
/// </summary>
public class AddFavoriteButtonBehavior : MonoBehaviour
{
    private UIToggle _toggle;
    private string _alias;
    private bool _updating;

    private void Awake()
    {
        _toggle = GetComponent<UIToggle>();
        _toggle.onChange.Add(new EventDelegate(FavoriteChanged));
    }

    public void PackageClicked(string alias)
    {
        _alias = alias;
        PictureSet set = Content.GetPictureSet(alias);
        _updating = true;
        _toggle.value = set != null && set.PackageFavorite;
        _updating = false;
    }

    private void FavoriteChanged()
    {
        PictureSet set = string.IsNullOrEmpty(_alias) ? null : Content.GetPictureSet(_alias);
        if (_updating || set == null || set.PackageFavorite == _toggle.value)
        {
            return;
        }
        set.PackageFavorite = _toggle.value;
        ContentLoader.Save();
        foreach (PackageBehavior package in UIManager.Instance.GetComponentsInChildren<PackageBehavior>(true))
        {
            package.ChangePackageFavoriteState(_alias, set.PackageFavorite);
        }
        // Under the favourite filter the tiles are shown again by the new marks; with no favourite
        // left the filter is turned off.
        PackageStateChanger.FillDictionary();
        if (!PackageStateChanger.NeedDisableFavoriteMode())
        {
            PackageStateChanger.RebuildPackagesInScene();
        }
    }
}
