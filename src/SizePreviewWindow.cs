using UnityEngine;

/// <summary>
/// The window that shows the whole picture being assembled, sized to the picture's proportions.
/// </summary>
public class SizePreviewWindow : MonoBehaviour
{
    [SerializeField]
    private UITexture previewImage;

    public void TextureSet()
    {
        Texture texture = GameObject.Find("HintImage").GetComponent<BackgroundHint>().GetTexture();
        previewImage.mainTexture = texture;
        if (texture != null && texture.height > 0)
        {
            previewImage.width = Mathf.RoundToInt(previewImage.height * (float)texture.width / texture.height);
        }
    }
}
