// Stand-in for NGUI's TypewriterEffect, with the game's changes: reveals its label's text over time; Finished is raised when all of it is shown, or by ForceEnd.
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
	public delegate void OnFinished();

	/// <summary>Raised once the whole text has been revealed (or ForceEnd was called).</summary>
	public OnFinished Finished;

	public int charsPerSecond = 20;

	UILabel mLabel;
	string mFullText = "";
	float mElapsed;
	int mShown;
	bool mRunning;
	bool mPaused;

	/// <summary>Takes the label's current text as the text to reveal and starts from nothing.</summary>
	public void Setup()
	{
		mLabel = GetComponent<UILabel>();
		mFullText = mLabel != null ? mLabel.text : "";
		mElapsed = 0f;
		mShown = 0;
		mRunning = true;
	}

	public void Pause() { mPaused = true; }

	public void Resume() { mPaused = false; }

	/// <summary>Shows the whole text at once and finishes.</summary>
	public void ForceEnd()
	{
		if (!mRunning) return;
		Finish();
	}

	protected void Update()
	{
		if (!mRunning || mPaused) return;
		mElapsed += Time.deltaTime;
		int count = Mathf.Min(mFullText.Length, Mathf.FloorToInt(mElapsed * Mathf.Max(1, charsPerSecond)));
		if (count != mShown && count < mFullText.Length)
		{
			mShown = count;
			if (mLabel != null) mLabel.text = mFullText.Substring(0, count);
		}
		if (count >= mFullText.Length) Finish();
	}

	void Finish()
	{
		mRunning = false;
		mShown = mFullText.Length;
		if (mLabel != null) mLabel.text = mFullText;
		if (Finished != null) Finished();
		Destroy(this);
	}
}
