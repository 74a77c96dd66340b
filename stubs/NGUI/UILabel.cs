// Stand-in for NGUI's UILabel: holds its text and layout state and sizes itself by a plain text-width estimate; draws nothing.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

	public enum Effect { None, Shadow, Outline, Outline8 }

	/// <summary>With no font here, a glyph is taken as half the font size wide and a line as one font size tall.</summary>
	const float GlyphAdvance = 0.5f;

	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] Overflow mOverflow = Overflow.ShrinkContent;

	public Effect effectStyle;
	public Color effectColor = Color.black;
	public bool applyGradient;
	public Color gradientTop = Color.white;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);

	/// <summary>Game change: while locked, new text keeps the label's current size.</summary>
	bool scaleLocked;

	public string text
	{
		get { return mText; }
		set
		{
			mText = value ?? "";
			Fit();
		}
	}

	public int fontSize
	{
		get { return mFontSize; }
		set
		{
			mFontSize = Mathf.Max(1, value);
			Fit();
		}
	}

	public Overflow overflowMethod
	{
		get { return mOverflow; }
		set
		{
			mOverflow = value;
			Fit();
		}
	}

	public void LockScale() { scaleLocked = true; }

	public void UnlockScale()
	{
		scaleLocked = false;
		Fit();
	}

	/// <summary>Game change: true when the text, wrapped at the label's width, fits its width and height.</summary>
	public bool fitsInLabel
	{
		get
		{
			if (mOverflow == Overflow.ResizeFreely) return true;
			float widest;
			bool wordsFit;
			int lines = CountLines(mWidth, out widest, out wordsFit);
			return wordsFit && lines * mFontSize <= mHeight;
		}
	}

	/// <summary>ResizeFreely and ResizeHeight make the label take the size of its text, unless the scale is locked.</summary>
	void Fit()
	{
		if (scaleLocked) return;
		float widest;
		bool wordsFit;
		if (mOverflow == Overflow.ResizeFreely)
		{
			int lines = CountLines(float.MaxValue, out widest, out wordsFit);
			width = Mathf.CeilToInt(widest);
			height = lines * mFontSize;
		}
		else if (mOverflow == Overflow.ResizeHeight)
		{
			height = CountLines(mWidth, out widest, out wordsFit) * mFontSize;
		}
	}

	/// <summary>Greedy word wrap of the text at maxWidth; reports the widest line and whether every word fits on a line.</summary>
	int CountLines(float maxWidth, out float widest, out bool wordsFit)
	{
		float advance = mFontSize * GlyphAdvance;
		int lines = 0;
		widest = 0f;
		wordsFit = true;
		foreach (string paragraph in mText.Split('\n'))
		{
			++lines;
			float lineWidth = 0f;
			foreach (string word in paragraph.Split(' '))
			{
				float w = word.Length * advance;
				if (w > maxWidth) wordsFit = false;
				float withWord = lineWidth > 0f ? lineWidth + advance + w : w;
				if (lineWidth > 0f && withWord > maxWidth)
				{
					++lines;
					widest = Mathf.Max(widest, lineWidth);
					lineWidth = w;
				}
				else lineWidth = withWord;
			}
			widest = Mathf.Max(widest, lineWidth);
		}
		return lines;
	}
}
