/*
 * Decides whether a picture slot may start a new game. Each slot index is also its own PlayerPrefs
 * key. The first three unmarked slots asked about are marked by storing their index there and
 * raising a shared count. Marked slots stay allowed, and any other slot needs a nonzero balance of
 * the My Images store item.
 */
using @DLC.Purchases;

using Soomla.Store;

using System;

using UnityEngine;

public static class GalleryPurchasedInfo
{
    /// <summary>
    /// Current key for image_index; isNewGameAllowed sets it before it reads the property.
    /// </summary>
    private static string index = string.Empty; 
    private static int image_index
    {
        get
        {
            return PlayerPrefs.GetInt(index , 0);
        }

        set
        {
            PlayerPrefs.SetInt(index, value);
            PlayerPrefs.Save();
        }
    }

    private static int image_count
    {
        get
        {
            return PlayerPrefs.GetInt("count", 0);
        }

        set
        {
            PlayerPrefs.SetInt("count", value);
            PlayerPrefs.Save();
        }
    }

    private static bool isGalleryPurchased()
    {
        return Convert.ToBoolean(StoreInventory.GetItemBalance(GoodOldPuzzlesStore.SET_MYIMAGES.ItemId));
    }

    public  static bool isNewGameAllowed( int index)
    {
       GalleryPurchasedInfo.index = index.ToString();

        if(image_count == 0)
        {
            image_count = 0;
        }

        if( ( image_index == 0 ) && ( image_count < 3) )
        {
            image_index = index;
            image_count++;
            return true;
        }

        if((image_index != index) && !isGalleryPurchased())
        {
            return false;
        }

        return true;
    }
}
