// Stand-in for NGUI: sprite atlases (a placeholder atlas holds every sprite asked of it).
using System.Collections.Generic;
using UnityEngine;

public class UISpriteData
{
	public string name;
	public int width;
	public int height;
}

public class UIAtlas : MonoBehaviour
{
	/// <summary>
	/// Sprite names of a placeholder atlas: asking whether it holds a sprite adds that sprite.
	/// </summary>
	class PlaceholderNames : BetterList<string>
	{
		public UIAtlas atlas;

		public override bool Contains (string name)
		{
			return atlas.GetSprite(name) != null;
		}
	}

	public List<UISpriteData> spriteList = new List<UISpriteData>();
	Material mMaterial;

	bool isPlaceholder { get { return gameObject.isPlaceholder; } }

	/// <summary>
	/// A placeholder atlas has a blank material with a blank texture, as a loaded atlas would.
	/// </summary>
	public Material spriteMaterial
	{
		get
		{
			if (mMaterial == null && isPlaceholder)
			{
				mMaterial = new Material();
				mMaterial.mainTexture = new Texture2D(1, 1);
			}
			return mMaterial;
		}
		set { mMaterial = value; }
	}

	public UISpriteData GetSprite (string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (UISpriteData sp in spriteList)
			if (sp.name == name) return sp;
		if (!isPlaceholder) return null;
		UISpriteData added = new UISpriteData();
		added.name = name;
		added.width = 100;
		added.height = 100;
		spriteList.Add(added);
		return added;
	}

	public BetterList<string> GetListOfSprites ()
	{
		BetterList<string> names;
		if (isPlaceholder)
		{
			PlaceholderNames ph = new PlaceholderNames();
			ph.atlas = this;
			names = ph;
		}
		else names = new BetterList<string>();
		foreach (UISpriteData sp in spriteList) names.Add(sp.name);
		return names;
	}
}
