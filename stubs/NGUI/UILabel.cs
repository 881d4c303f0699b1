// Stand-in for NGUI's UILabel, UIBasicSprite, UISprite, UI2DSprite, UITexture and UIAtlas:
// widgets that keep their text or image; no rendering.
using UnityEngine;

public class UILabel : UIWidget
{
	public string text = "";
	public int fontSize = 16;
}

public class UIBasicSprite : UIWidget
{
	[SerializeField] float mFillAmount = 1f;

	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UIAtlas : MonoBehaviour
{
	public Material spriteMaterial;
}

public class UISprite : UIBasicSprite
{
	public UIAtlas atlas;
	public string spriteName;
}

public class UI2DSprite : UIBasicSprite
{
	public Sprite sprite2D;
}

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}
