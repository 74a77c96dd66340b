using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Builds a runtime atlas of character pictures. Each character is put on characterBody, drawn
/// by renderCamera into a render texture for one frame, and that picture (the panel clip, or the
/// whole render when unclipped) is copied into the next free cell of the atlas texture as a
/// sprite named "firstName_lastName". SpritesAdded is raised once a whole batch is in.
/// </summary>
public class CharacterPortraitMaker : MonoBehaviour
{
	public delegate void EventHandler();

	/// <summary>
	/// Raised when the sprites of the last AddCharactersToAtlas or AddObjectToAtlas are in the
	/// atlas, never during the call itself, so a handler can start the next batch and then swap
	/// itself out.
	/// </summary>
	public EventHandler SpritesAdded;

	public UIAtlas atlas;
	public Camera renderCamera;
	public UIPanel panel;
	public CharacterBody characterBody;
	public GameObject objectParent;

	public float characterScale = 1f;
	public int atlasSize = 2048;
	public int renderSize = 512;
	// Sprite size when the panel is not clipped (full figures and objects).
	public Vector2 fullSize = new Vector2(100f, 250f);

	private Texture2D atlasTexture;
	private RenderTexture renderTexture;

	private bool clipped;
	private Vector2 clipOffset;
	private Vector2 clipSize;

	// Next free cell: left edge, top edge and the height of the row being filled.
	private int cellX;
	private int cellY;
	private int rowHeight;

	/// <summary>
	/// Empties the atlas for a new set of sprites.
	/// </summary>
	public void Reset()
	{
		StopAllCoroutines();
		atlas.spriteList.Clear();
		cellX = 0;
		cellY = 0;
		rowHeight = 0;

		if (atlasTexture == null)
		{
			atlasTexture = new Texture2D(atlasSize, atlasSize, TextureFormat.ARGB32, false);
		}
		UpdateAtlasTexture();
	}

	public void SetPanelClip(Vector2 offset, Vector2 size)
	{
		clipped = true;
		clipOffset = offset;
		clipSize = size;
		panel.clipping = UIDrawCall.Clipping.SoftClip;
		panel.baseClipRegion = new Vector4(offset.x, offset.y, size.x, size.y);
	}

	public void ResetPanelClip()
	{
		clipped = false;
		panel.clipping = UIDrawCall.Clipping.None;
	}

	/// <summary>
	/// headOnly draws heads without bodies (database portraits). prepareCharacter is called on the
	/// body after each character is made, before it is drawn.
	/// </summary>
	public void AddCharactersToAtlas(Character[] characters, bool headOnly, Action<CharacterBody> prepareCharacter = null)
	{
		TurnOn();
		StartCoroutine(DrawCharacters(characters, headOnly, prepareCharacter));
	}

	/// <summary>
	/// Draws a copy of go at the given scale, in place of the character.
	/// </summary>
	public void AddObjectToAtlas(GameObject go, string spriteName, float scale)
	{
		TurnOn();
		StartCoroutine(DrawObject(go, spriteName, scale));
	}

	/// <summary>
	/// Stops drawing; the atlas keeps its sprites.
	/// </summary>
	public void TurnOff()
	{
		renderCamera.targetTexture = null;
		NGUITools.SetActive(gameObject, false);
	}

	public void RemoveRenderTexture()
	{
		renderCamera.targetTexture = null;
		if (renderTexture != null)
		{
			Destroy(renderTexture);
			renderTexture = null;
		}
	}

	/// <summary>
	/// Frees the atlas picture; the next Reset makes a new one.
	/// </summary>
	public void RemoveAtlasTexture()
	{
		atlas.spriteMaterial.mainTexture = null;
		if (atlasTexture != null)
		{
			Destroy(atlasTexture);
			atlasTexture = null;
		}
	}

	/// <summary>
	/// Uploads the copied pictures and shows the texture through the atlas.
	/// </summary>
	public void UpdateAtlasTexture()
	{
		if (atlasTexture == null)
		{
			return;
		}
		atlasTexture.Apply();
		atlas.spriteMaterial.mainTexture = atlasTexture;
	}

	private void TurnOn()
	{
		NGUITools.SetActive(gameObject, true);
		if (renderTexture == null)
		{
			renderTexture = new RenderTexture(renderSize, renderSize, 16);
		}
		renderCamera.targetTexture = renderTexture;
	}

	private IEnumerator DrawCharacters(Character[] characters, bool headOnly, Action<CharacterBody> prepareCharacter)
	{
		NGUITools.SetActive(objectParent, false);
		NGUITools.SetActive(characterBody.gameObject, true);
		characterBody.transform.localScale = new Vector3(characterScale, characterScale, 1f);

		foreach (Character character in characters)
		{
			characterBody.character = character;
			characterBody.GenerateCharacter();
			if (headOnly)
			{
				characterBody.HeadOnly();
			}
			characterBody.charAnim.idleAnimate = false;
			characterBody.charAnim.DontBlink();
			if (prepareCharacter != null)
			{
				prepareCharacter(characterBody);
			}

			yield return new WaitForEndOfFrame();

			CopyToAtlas(string.Format("{0}_{1}", character.firstName, character.lastName));
		}

		NGUITools.SetActive(characterBody.gameObject, false);
		FinishBatch();
	}

	private IEnumerator DrawObject(GameObject go, string spriteName, float scale)
	{
		NGUITools.SetActive(characterBody.gameObject, false);
		NGUITools.SetActive(objectParent, true);
		GameObject copy = NGUITools.AddChild(objectParent, go);
		copy.transform.localPosition = Vector3.zero;
		copy.transform.localScale = new Vector3(scale, scale, 1f);
		NGUITools.SetActive(copy, true);

		yield return new WaitForEndOfFrame();

		CopyToAtlas(spriteName);
		Destroy(copy);
		NGUITools.SetActive(objectParent, false);
		FinishBatch();
	}

	/// <summary>
	/// Copies the drawn picture into the next free cell. Cells fill rows left to right, top down;
	/// a picture that no longer fits is left out with a warning.
	/// </summary>
	private void CopyToAtlas(string spriteName)
	{
		int width = Mathf.RoundToInt(clipped ? clipSize.x : fullSize.x);
		int height = Mathf.RoundToInt(clipped ? clipSize.y : fullSize.y);

		if (cellX + width > atlasSize)
		{
			cellX = 0;
			cellY += rowHeight;
			rowHeight = 0;
		}
		if (cellY + height > atlasSize)
		{
			Debug.LogWarning("Could not add " + spriteName + ". The atlas texture is full.");
			return;
		}

		// The camera is centred on the panel, so the clip region sits at its offset from the
		// middle of the render. Texture rows count from the bottom, sprite rows from the top.
		Vector2 centre = clipped ? clipOffset : Vector2.zero;
		Rect source = new Rect(renderSize * 0.5f + centre.x - width * 0.5f, renderSize * 0.5f + centre.y - height * 0.5f, width, height);
		RenderTexture.active = renderTexture;
		atlasTexture.ReadPixels(source, cellX, atlasSize - cellY - height);
		RenderTexture.active = null;

		UISpriteData sprite = new UISpriteData();
		sprite.name = spriteName;
		sprite.x = cellX;
		sprite.y = cellY;
		sprite.width = width;
		sprite.height = height;
		atlas.spriteList.Add(sprite);

		cellX += width;
		rowHeight = Mathf.Max(rowHeight, height);
	}

	private void FinishBatch()
	{
		UpdateAtlasTexture();
		if (SpritesAdded != null)
		{
			SpritesAdded();
		}
	}
}
