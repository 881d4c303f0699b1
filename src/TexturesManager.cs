/*
 * Keeps textures loaded only for images near the current screen. It collects the ImageBehavior of
 * each direct child of a parent; UpdateList must be rerun after children change. UpdateTextures
 * loads images whose id is within two of the current screen and deletes the rest; for example,
 * screen 5 keeps ids 3 to 7.
 */
using UnityEngine;
using System.Collections.Generic;

public class TexturesManager  {
    GameObject parent;

    List<ImageBehavior> imageBehaviors = new List<ImageBehavior>();

	public TexturesManager(GameObject parent)
    {
        this.parent = parent;
        UpdateList();
	}

    public void UpdateList()
    {
        int count = parent.transform.childCount;
        imageBehaviors.Clear();
        for (int i = 0; i < count; i++)
        {
            ImageBehavior im = parent.transform.GetChild(i).gameObject.GetComponent<ImageBehavior>();
            imageBehaviors.Add(im);
        }
    }

    public void UpdateTextures(int CurrentScreen)
    {
        DeleteOrLoadTextures(CurrentScreen);
    }

    /// <summary>
    /// Update the texture (delete/load) with 2 pictures for left side and 2 pictures for right side)
    /// </summary>
    void DeleteOrLoadTextures(int CurrentScreen)
    {
        foreach (ImageBehavior im in imageBehaviors)
        {
            if (im.ImageId < CurrentScreen - 2 || im.ImageId > CurrentScreen + 2)
            {
                im.DeleteTexture();
            }
            if (im.ImageId >= CurrentScreen - 2 && im.ImageId <= CurrentScreen + 2)
            {
                im.LoadTexture();
            }
        }
    }
}
