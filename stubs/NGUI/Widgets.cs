// Stand-in for NGUI: widgets (labels, sprites, textures) and panels, holding their state.
using UnityEngine;

/// <summary>
/// Unlike NGUI, changing color, size or anchors here redraws or repositions nothing.
/// </summary>
public class UIWidget : MonoBehaviour
{
	public class AnchorPoint
	{
		public int absolute;
	}

	public AnchorPoint rightAnchor = new AnchorPoint();
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;

	public Vector2 localSize { get { return new Vector2(width, height); } }
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
}

public class UIPanel : MonoBehaviour
{
}
