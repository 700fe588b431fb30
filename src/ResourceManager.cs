/*
 * Static caches of texts, sprites and Spine skeleton data, each keyed by name. The instance load
 * methods fill them at start from assets handed in or from the text resource, and the static
 * getters read them from anywhere. A getter that misses the cache falls back to Resources.Load
 * under the same name and keeps what it finds. Items given as category and type are first turned
 * into a resource name by getSpriteName or getAnimName, so those name rules must match the asset
 * names.
 */
using System.Collections.Generic;
using Farm;
using UnityEngine;
using UnityEngine.UI;

public class ResourceManager : MonoBehaviour
{
	// item categories of the order bags
	public const int CATEGORY_FLOWER = Defines.Category.CATEGORY_PLANT_PRODUCT;
	public const int CATEGORY_EGG = Defines.Category.CATEGORY_PET_BIRD;
	public const int CATEGORY_SEED = Defines.Category.CATEGORY_SEED;

	// the text file of the game: one "key<tab>text" a line
	public const string TEXT_FILE = "FBString";

	public static string urlCDN = string.Empty;

	/// <summary>
	/// Shared by every instance and by the static getters; the keys come from the text file, and
	/// getText reads them.
	/// </summary>
	static Dictionary<string, string> s_texts = new Dictionary<string, string>();
	static Dictionary<string, Sprite> s_sprites = new Dictionary<string, Sprite>();
	static Dictionary<string, SkeletonDataAsset> s_anims = new Dictionary<string, SkeletonDataAsset>();

	#region loading
	public void loadFBString()
	{
		TextAsset asset = Resources.Load<TextAsset>(TEXT_FILE);
		if (asset == null || string.IsNullOrEmpty(asset.text))
		{
			return;
		}
		// A "\r" left by CRLF line ends is trimmed off each text. A line with no tab, or with the
		// tab first (empty key), is skipped. A later line with the same key replaces the earlier
		// one, and the two characters "\n" in a text become a line break. Example:
		// "hi\tHello\nthere" gives key "hi" and the two-line text Hello, there.
		foreach (string line in asset.text.Split('\n'))
		{
			int tab = line.IndexOf('\t');
			if (tab > 0)
			{
				s_texts[line.Substring(0, tab)] = line.Substring(tab + 1).TrimEnd('\r').Replace("\\n", "\n");
			}
		}
	}

	public void loadSprite(Sprite[] sprites)
	{
		if (sprites == null)
		{
			return;
		}
		foreach (Sprite sprite in sprites)
		{
			loadSprite(sprite);
		}
	}

	public void loadSprite(Sprite sprite)
	{
		if (sprite != null)
		{
			// Keyed by the sprite's own name, so a later sprite with the same name replaces the
			// earlier one.
			s_sprites[sprite.name] = sprite;
		}
	}

	public void loadAnim(SkeletonDataAsset[] assets, SkeletonAnimation anim)
	{
		if (assets == null)
		{
			return;
		}
		foreach (SkeletonDataAsset asset in assets)
		{
			loadAnim(asset, anim);
		}
	}

	// keeps the data and builds it once on the given animation, so that its first use in play does not wait
	public void loadAnim(SkeletonDataAsset asset, SkeletonAnimation anim)
	{
		if (asset == null)
		{
			return;
		}
		// Keyed by the asset name, the same name that getAnim later looks up.
		s_anims[asset.name] = asset;
		if (anim != null)
		{
			anim.skeletonDataAsset = asset;
			anim.Reset();
		}
	}

	public static void PreloadSprite(string name)
	{
		// Only fills the cache; the sprite returned is dropped.
		getSprite(name);
	}
	#endregion

	#region texts
	public static string getText(string key, Languages.Package package = Languages.Package.INGAME, Languages.Lang lang = Languages.Lang.NONE)
	{
		if (string.IsNullOrEmpty(key))
		{
			return string.Empty;
		}
		string text;
		if (s_texts.TryGetValue(key, out text))
		{
			return text;
		}
		// A key with no text comes back unchanged, so the screen shows the key itself; an empty or
		// null key gives an empty string.
		return key;
	}

	public static string getTextWithPara(string key, object para, Languages.Package package = Languages.Package.INGAME)
	{
		return getTextWithParas(key, package, para == null ? string.Empty : para.ToString());
	}

	// {0}, {1} ... in the text take the values; a text without the mark gets the value at its end
	public static string getTextWithParas(string key, Languages.Package package, params string[] paras)
	{
		string text = getText(key, package);
		for (int i = 0; i < paras.Length; i++)
		{
			string mark = "{" + i + "}";
			// Replace changes every copy of a mark. Example: "Get {0} of {1}" with ["5", "gold"]
			// gives "Get 5 of gold", while "Gold:" with ["5"] gives "Gold: 5".
			text = text.Contains(mark) ? text.Replace(mark, paras[i]) : text + " " + paras[i];
		}
		return text;
	}

	public static string getName(int cat, int type, Languages.Lang lang = Languages.Lang.NONE)
	{
		// The key is built as "name_<cat>_<type>"; for example, category 3 and type 12 look up
		// "name_3_12".
		return getText("name_" + cat + "_" + type, Languages.Package.INGAME, lang);
	}

	public static string getName(MsgItem item, Languages.Lang lang = Languages.Lang.NONE)
	{
		return getName(item.Category, item.Type, lang);
	}

	public static string getName(CommonItem item, Languages.Lang lang = Languages.Lang.NONE)
	{
		return getName(item.cat, item.type, lang);
	}

	public static string getItemDes(int cat, int type, int group)
	{
		return getText("des_" + cat + "_" + type + "_" + group);
	}

	public static string getPetHouseText(int cat, int type, int group)
	{
		return getText("pethouse_" + cat + "_" + type + "_" + group);
	}
	#endregion

	#region sprites
	public static string getSpriteName(int cat, int type)
	{
		// Example: CATEGORY_SEED with type 5 gives "seed_5". A category not listed, such as 7 with
		// type 2, gives "item_7_2".
		switch (cat)
		{
		case Defines.Category.CATEGORY_POT:
			return "icon_pot_" + type;
		case Defines.Category.CATEGORY_SEED:
			return "seed_" + type;
		case Defines.Category.CATEGORY_PET_HOUSE:
			return "doghouse_" + type;
		default:
			return "item_" + cat + "_" + type;
		}
	}

	// a sprite loaded before, else from the resources
	public static Sprite getSprite(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return null;
		}
		Sprite sprite;
		// A cached entry that compares equal to null, as a destroyed Unity object does, is loaded
		// again.
		if (!s_sprites.TryGetValue(name, out sprite) || sprite == null)
		{
			sprite = Resources.Load<Sprite>(name);
			if (sprite != null)
			{
				// A failed load is not cached, so every later call for that name asks Resources
				// again.
				s_sprites[name] = sprite;
			}
		}
		return sprite;
	}

	public static void getSprite(string name, ref Image image, bool nativeSize = false, float scale = 1f, bool preserveAspect = false)
	{
		Sprite sprite = getSprite(name);
		// When the sprite is missing, the image keeps whatever sprite it showed before.
		if (image == null || sprite == null)
		{
			return;
		}
		image.sprite = sprite;
		image.preserveAspect = preserveAspect;
		if (nativeSize)
		{
			// The size is scaled after the native size is set. Example: a 100x50 sprite with scale
			// 0.5 ends at 50x25. Without nativeSize, scale has no effect.
			image.SetNativeSize();
			image.rectTransform.sizeDelta *= scale;
		}
	}

	public static void getSprite(int cat, int type, ref Image image, bool nativeSize = false, float scale = 1f)
	{
		getSprite(getSpriteName(cat, type), ref image, nativeSize, scale);
	}

	public static void getSprite(MsgItem item, ref Image image, bool nativeSize = false, float scale = 1f)
	{
		getSprite(item.Category, item.Type, ref image, nativeSize, scale);
	}

	public static void getSprite(CommonItem item, ref Image image, bool nativeSize = false, float scale = 1f)
	{
		getSprite(item.cat, item.type, ref image, nativeSize, scale);
	}

	// resetScale: the renderer shows the sprite at its own size
	public static void getSprite(string name, ref SpriteRenderer renderer, bool resetScale = false)
	{
		Sprite sprite = getSprite(name);
		if (renderer == null || sprite == null)
		{
			return;
		}
		renderer.sprite = sprite;
		if (resetScale)
		{
			renderer.transform.localScale = Vector3.one;
		}
	}

	public static void getSprite(int cat, int type, ref SpriteRenderer renderer, bool resetScale = false)
	{
		getSprite(getSpriteName(cat, type), ref renderer, resetScale);
	}

	public static void getSprite(MsgItem item, ref SpriteRenderer renderer, bool resetScale = false)
	{
		getSprite(item.Category, item.Type, ref renderer, resetScale);
	}

	// a sprite of an atlas: path is the atlas folder under the resources
	public static Sprite getSpriteFromAssetBundle(string path, string name)
	{
		Sprite sprite;
		// The cache is keyed by name alone and shared with getSprite, so a sprite of that name
		// cached from any folder is returned before the path is used.
		if (s_sprites.TryGetValue(name, out sprite) && sprite != null)
		{
			return sprite;
		}
		sprite = Resources.Load<Sprite>(path + "/" + name);
		if (sprite != null)
		{
			s_sprites[name] = sprite;
		}
		return sprite;
	}
	#endregion

	#region animations
	public static string getAnimName(int cat, int type)
	{
		// Example: CATEGORY_PET with type 3 gives "dog_3", which is the name getAnimDog asks for.
		switch (cat)
		{
		case Defines.Category.CATEGORY_POT:
			return "pot_" + type;
		case Defines.Category.CATEGORY_SEED:
			return "plant_" + type;
		case Defines.Category.CATEGORY_PET:
			return "dog_" + type;
		default:
			return "anim_" + cat + "_" + type;
		}
	}

	public static void getAnim(string name, SkeletonAnimation anim)
	{
		if (anim == null || string.IsNullOrEmpty(name))
		{
			return;
		}
		SkeletonDataAsset asset;
		// When the asset cannot be found, the animation keeps its current skeleton.
		if (!s_anims.TryGetValue(name, out asset) || asset == null)
		{
			asset = Resources.Load<SkeletonDataAsset>(name);
			if (asset == null)
			{
				return;
			}
			s_anims[name] = asset;
		}
		// The animation is reset only when the asset changes, so asking again for the skeleton it
		// already has keeps the animation that is playing. loadAnim resets every time.
		if (anim.skeletonDataAsset != asset)
		{
			anim.skeletonDataAsset = asset;
			anim.Reset();
		}
	}

	public static void getAnim(SkeletonAnimation anim, int cat, int type)
	{
		getAnim(getAnimName(cat, type), anim);
	}

	public static void getAnimDog(int dogType, SkeletonAnimation anim)
	{
		getAnim(getAnimName(Defines.Category.CATEGORY_PET, dogType), anim);
	}
	#endregion
}
