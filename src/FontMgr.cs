using System.Collections;
using UnityEngine;
using UjAb;

/// <summary>
/// The true-type font the labels are drawn with: the default font from the GUI assets, or a
/// language's font fetched as an asset bundle.
/// </summary>
public static class FontMgr
{
	public delegate void LoadFontCallBack();

	public static Font TrueTypeFont { get; set; }

	/// <summary>
	/// Puts the font on every label, shown or not; windows made later take TrueTypeFont when
	/// they are made (WndBase.DoCreate).
	/// </summary>
	public static void ApplyNewTrueTypeFont(Font font)
	{
		foreach (UILabel label in Resources.FindObjectsOfTypeAll(typeof(UILabel)))
		{
			label.trueTypeFont = font;
		}
	}

	/// <summary>
	/// Fetches the font bundle at path (its last part names the font), makes it TrueTypeFont and
	/// calls back. A failed fetch keeps the font in use and still calls back.
	/// </summary>
	public static void LoadFont(string path, LoadFontCallBack callBack)
	{
		Main.Instance.StartCoroutine(LoadFontProcess(path, callBack));
	}

	private static IEnumerator LoadFontProcess(string path, LoadFontCallBack callBack)
	{
		abFetcher fetcher = new abFetcher(path, -1, false);
		while (!fetcher.IsReady)
		{
			yield return null;
		}

		if (fetcher.usable)
		{
			string fontName = path.Substring(path.LastIndexOf("/") + 1);
			Font font = fetcher.assetBundle.Load(fontName, typeof(Font)) as Font;
			if (font != null)
			{
				TrueTypeFont = font;
			}
		}
		else
		{
			Debug.LogWarning("FontMgr: can't load font " + path + ", " + fetcher.error);
		}
		fetcher.unload();

		if (callBack != null)
		{
			callBack();
		}
	}
}
