using UnityEngine;

/// <summary>
/// Fills a banner section's item list with one banner per StoreBanner of the section.
/// </summary>
public class BannerLayout
{
    private GameObject _bannerPrefab;

    public BannerLayout(GameObject bannerPrefab)
    {
        _bannerPrefab = bannerPrefab;
    }

    public void CreateBanners(SectionBehaviour uiSection, DLC.StoreSection section)
    {
        if (section.ContentType != DLC.StoreSectionContentType.BANNER)
        {
            return;
        }

        int i = 0;
        foreach (DLC.StoreBanner banner in section.Banners)
        {
            GameObject go = NGUITools.AddChild(uiSection.itemsList.gameObject, _bannerPrefab);
            go.name = i++ + " Banner";
            go.GetComponent<BannerBehaviour>().SetBannerProperties(banner);
        }

        uiSection.UpdateAligment();
    }
}
