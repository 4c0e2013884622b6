// Stand-in for NGUI: widgets that keep their state (nothing is drawn).
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// List with a public count, as the widget and draw-call lists are read.
/// </summary>

public class BetterList<T> : IEnumerable<T>
{
	List<T> mList = new List<T>();

	public int size { get { return mList.Count; } }
	public T this[int i] { get { return mList[i]; } }
	public void Add (T item) { mList.Add(item); }
	public bool Remove (T item) { return mList.Remove(item); }
	public virtual bool Contains (T item) { return mList.Contains(item); }
	public IEnumerator<T> GetEnumerator () { return mList.GetEnumerator(); }
	IEnumerator IEnumerable.GetEnumerator () { return mList.GetEnumerator(); }
}

/// <summary>
/// Batches widgets for drawing; nothing is drawn here, so the list stays empty.
/// </summary>

public class UIDrawCall : MonoBehaviour
{
	static BetterList<UIDrawCall> mList = new BetterList<UIDrawCall>();
	static public BetterList<UIDrawCall> list { get { return mList; } }
}

public class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		Center,
		Left,
	}

	static BetterList<UIWidget> mList = new BetterList<UIWidget>();

	/// <summary>
	/// Widgets put here by their own code (UIDepth_UJ); the stand-in adds none by itself.
	/// </summary>
	static public BetterList<UIWidget> list { get { return mList; } }

	Color mColor = Color.white;
	Pivot mPivot = Pivot.Center;
	int mDepth = 0;
	int mWidth = 100;
	int mHeight = 100;

	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public int width { get { return mWidth; } set { mWidth = value; } }
	public int height { get { return mHeight; } set { mHeight = value; } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

	/// <summary>
	/// Nothing is drawn, so a widget never belongs to a draw call.
	/// </summary>
	public UIDrawCall drawCall { get { return null; } }

	protected virtual void Awake () { }
	public virtual void Update () { }
}

public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Outline,
	}

	string mText = "";
	Effect mEffect = Effect.None;
	Font mTrueTypeFont;

	public string text { get { return mText; } set { mText = value; } }
	public Effect effectStyle { get { return mEffect; } set { mEffect = value; } }
	public Font trueTypeFont { get { return mTrueTypeFont; } set { mTrueTypeFont = value; } }

	/// <summary>
	/// A label grown on a blank placeholder object stands for one its prefab had, which was given
	/// the font along with the labels around it: it starts with the font of the nearest of them.
	/// </summary>
	protected override void Awake ()
	{
		if (!gameObject.isPlaceholder) return;
		for (Transform t = transform.parent; t != null && mTrueTypeFont == null; t = t.parent)
			foreach (UILabel label in t.GetComponentsInChildren<UILabel>(true))
				if (label.mTrueTypeFont != null) { mTrueTypeFont = label.mTrueTypeFont; break; }
	}

	/// <summary>
	/// Size of the printed text, counting every glyph as a square of the label's height: the
	/// longest line gives the width, the line count the height.
	/// </summary>
	public Vector2 printedSize
	{
		get
		{
			if (string.IsNullOrEmpty(mText)) return Vector2.zero;
			string[] lines = mText.Split('\n');
			int longest = 0;
			foreach (string line in lines) if (line.Length > longest) longest = line.Length;
			return new Vector2(longest * height, lines.Length * height);
		}
	}

	public Bounds CalculateBounds ()
	{
		Vector2 size = printedSize;
		return new Bounds(Vector3.zero, new Vector3(size.x, size.y, 0f));
	}
}

public class UISprite : UIWidget
{
	static UIAtlas mPlaceholderAtlas;

	UIAtlas mAtlas;
	string mSpriteName;
	float mFillAmount = 1f;

	public bool autoResizeBoxCollider = false;

	/// <summary>
	/// A sprite on a blank placeholder object has lost its atlas with the missing art; it answers
	/// the shared placeholder atlas, which holds every sprite asked of it.
	/// </summary>
	public UIAtlas atlas
	{
		get
		{
			if (mAtlas == null && gameObject.isPlaceholder)
			{
				if (mPlaceholderAtlas == null)
				{
					GameObject go = UnityHost.CreatePlaceholder("PlaceholderAtlas");
					mPlaceholderAtlas = go.AddComponent<UIAtlas>();
					go.SetActive(false);
				}
				mAtlas = mPlaceholderAtlas;
			}
			return mAtlas;
		}
		set { mAtlas = value; }
	}

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp(value, 0f, 1f); } }
}

public class UISlider : IgnoreTimeScale
{
	float mValue = 1f;

	public float value { get { return mValue; } set { mValue = Mathf.Clamp(value, 0f, 1f); } }
}

public class UIInput : MonoBehaviour
{
	public enum Validation
	{
		None,
	}

	string mValue = "";
	UILabel mLabel;

	public Validation validation = Validation.None;

	/// <summary>
	/// The typed text; it also shows on the input's label (the first label under it).
	/// </summary>
	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value;
			if (mLabel == null) mLabel = GetComponentInChildren<UILabel>();
			if (mLabel != null) mLabel.text = value;
		}
	}
}

public class UIPopupList : MonoBehaviour
{
	string mSelection;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	/// <summary>
	/// Choosing another entry runs onChange and sends OnSelectionChange with the new entry.
	/// </summary>
	public string value
	{
		get { return mSelection; }
		set
		{
			if (mSelection == value) return;
			mSelection = value;
			EventDelegate.Execute(onChange);
			UICamera.Notify(gameObject, "OnSelectionChange", value);
		}
	}
}

public class UIButtonColor : MonoBehaviour
{
}

public class UIButton : UIButtonColor
{
	bool mEnabled = true;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	/// <summary>
	/// A disabled button has its collider switched off, so touches no longer find it.
	/// </summary>
	public bool isEnabled
	{
		get { return mEnabled; }
		set
		{
			mEnabled = value;
			Collider col = gameObject.collider;
			if (col != null) col.enabled = value;
		}
	}

	void OnClick ()
	{
		if (mEnabled) EventDelegate.Execute(onClick);
	}
}

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;

	/// <summary>
	/// The height the UI is laid out for: the fixed manual height.
	/// </summary>
	public int activeHeight { get { return manualHeight; } }
}
