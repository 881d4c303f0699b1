/*
 * Preview image that shows a texture, set directly or loaded by path through LocalTextureLoader,
 * and can highlight one of its markers.
 */
using System.Collections.Generic;
using UnityEngine;

public class PreviewImageBehaviour : MonoBehaviour, IHaveTexture{
	public int imageId;

	[SerializeField]
    public UITexture image;

	[SerializeField]
	private UIWidget[] _markers = new UIWidget[0];
   
	public Texture2D Texture {
		set {
			image.mainTexture = value;
		}
	}

	/// <summary>
	/// Both overloads hide all markers first, so a reused image drops its old highlight.
	/// </summary>
	public void SetImageInfo (int _id, Texture2D texture) {
		HideMarker();
		imageId = _id;
		Texture = texture;
	}

    public void SetImageInfo(int _id, string texturePath)
    {
        HideMarker();
        imageId = _id;
        LocalTextureLoader.RequestTexture(this, texturePath, image);
        
    }
	
	/// <summary>
	/// An index outside the marker array is ignored and leaves current markers as they are.
	/// </summary>
	public void ShowMarker (int index) {
		if (index >= 0 && index < _markers.Length) {
			HideMarker ();
			_markers [index].alpha = 1;
		}
	}
	
	public void HideMarker () {
		foreach (UIWidget marker in _markers) {
			marker.alpha = 0;
		}
	}
    public void LocalTextureLoaded(List<Component> victims)
    {
    }
}
