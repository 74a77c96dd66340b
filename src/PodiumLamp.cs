/*
 * Alternates a row of lamp sprites: every timeToChange seconds, Swap flips on and lights either
 * the even-indexed lamps or the odd-indexed ones.
 */
using UnityEngine;

public class PodiumLamp : MonoBehaviour
{
	public UISprite[] lamp;

	private float changeTimer;

	public float timeToChange = 0.3f;

	public bool on;

	/// <summary>
	/// With on left false, this first Swap lights lamps 0, 2, 4 and so on.
	/// </summary>
	private void Start()
	{
		this.Swap();
	}

	private void Swap()
	{
		this.changeTimer = 0f;
		this.on = !this.on;
		if (this.on)
		{
			for (int i = 0; i < this.lamp.Length; i++)
			{
				if (i % 2 == 0)
				{
					this.lamp[i].spriteName = "podium_light_on";
				}
				else
				{
					this.lamp[i].spriteName = "podium_light_off";
				}
				this.lamp[i].MakePixelPerfect();
			}
		}
		else
		{
			for (int j = 0; j < this.lamp.Length; j++)
			{
				if (j % 2 == 0)
				{
					this.lamp[j].spriteName = "podium_light_off";
				}
				else
				{
					this.lamp[j].spriteName = "podium_light_on";
				}
				this.lamp[j].MakePixelPerfect();
			}
		}
	}

	private void Update()
	{
		this.changeTimer += Time.smoothDeltaTime;
		// Swap resets changeTimer, so the lamps flip once each time the threshold is passed.
		if (this.changeTimer > this.timeToChange)
		{
			this.Swap();
		}
	}
}
