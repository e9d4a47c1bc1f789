// Stand-in for NGUI's widgets: labels, sprites and textures keep what is set on them.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : UIWidget
{
	public string text = "";
}

public abstract class UIBasicSprite : UIWidget
{
}

public class UISprite : UIBasicSprite
{
	public UIAtlas atlas;
	public string spriteName;

	public UISpriteData GetAtlasSprite()
	{
		if (atlas == null || spriteName == null)
		{
			return null;
		}
		foreach (UISpriteData sprite in atlas.spriteList)
		{
			if (sprite != null && sprite.name == spriteName)
			{
				return sprite;
			}
		}
		return null;
	}

	/// <summary>
	/// This only copies the atlas sprite's size; NGUI's version also rounds the widget's position
	/// to whole pixels.
	/// </summary>
	public override void MakePixelPerfect()
	{
		UISpriteData sprite = GetAtlasSprite();
		if (sprite != null)
		{
			width = sprite.width;
			height = sprite.height;
		}
	}
}

public class UITexture : UIWidget
{
	public Material material;
	public Texture mainTexture;
}

public class UISpriteData
{
	public string name;
	public int width;
	public int height;
}

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();
}
