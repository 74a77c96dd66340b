/*
 * A chocolate piece that records its parent and local position once, sends clicks to
 * ChocolateBoxGame.ChocolateSelected, and can be put back on that spot, flown to a reveal point or
 * shown bitten.
 */
using UnityEngine;

public class ChocolateBoxChocolate : MonoBehaviour
{
	public ChocolateBoxGame game;

	public bool isBad;
	public bool isFavourite;

	public int flavourNumber;

	private Transform startParentTransform;
	private Vector3 startPosition;

	private bool initialised;

	private Vector3 revealPosition = new Vector3(230, -186, 0);

	public Vector3 WorldStartPosition
	{
		get
		{
			// Before the start spot has been captured there is no parent to convert from, so the
			// origin is returned.
			if (startParentTransform == null)
			{
				return Vector3.zero;
			}
			return startParentTransform.TransformPoint(startPosition);
		}
	}

	void Start()
	{
		if (!initialised)
		{
			startParentTransform = transform.parent;
			startPosition = transform.localPosition;
			initialised = true;
		}
	}

	void OnClick()
	{
		game.ChocolateSelected(this);
	}

	public void Reset()
	{
		// Start runs here so the start spot is captured even if Reset comes before Unity calls
		// Start; the initialised flag keeps a later, moved position from overwriting it.
		Start();
		transform.parent = startParentTransform;
		transform.localPosition = startPosition;

		transform.localScale = Vector3.one;

		NGUITools.SetActive(gameObject, true);
		isBad = false;
		isFavourite = false;

		GetComponent<Collider>().enabled = true;

		GetComponentInChildren<UISprite>().spriteName = "chocolate";
	}

	public void MoveToRevealPosition()
	{
		GetComponentInChildren<UISprite>().depth += 5;
		transform.parent = game.transform;
		TweenPosition tweener = TweenPosition.Begin(gameObject, 0.7f, revealPosition);
		tweener.animationCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
		GetComponent<Collider>().enabled = false;
	}

	public void TakeBite()
	{
		GetComponentInChildren<UISprite>().spriteName = ConversationData.chocolate_names[flavourNumber][2];
		GetComponent<Animation>().Play();
	}
}
