using UnityEngine;
using Xunit;

public class NguiFlowTests
{
	/// <summary>Stands where the scene puts the object FadeAnim reports back to.</summary>
	class FadeTarget : MonoBehaviour
	{
		public int finishedFades;

		void FinishedFade() { finishedFades++; }
	}

	[Fact]
	public void RestaurantFadeGoesOnWhenItsBlackTweenFinishes()
	{
		EngineLoop.Reset();
		GameObject root = new GameObject("fade");
		FadeAnim fade = root.AddComponent<FadeAnim>();
		fade.restaurantFlow = new GameObject("restaurant").AddComponent<RestaurantFlow>();
		fade.restaurantFlow.nextButton = new GameObject("next").AddComponent<UIButton>();
		fade.fadeText = NGUITools.AddChild(root).AddComponent<UILabel>();
		UISprite black = NGUITools.AddChild(root).AddComponent<UISprite>();
		fade.blackTween = black.gameObject.AddComponent<TweenAlpha>();
		fade.textTween = fade.fadeText.gameObject.AddComponent<TweenAlpha>();
		foreach (TweenAlpha tween in new[] { fade.blackTween, fade.textTween })
		{
			tween.from = 0f;
			tween.to = 1f;
			tween.duration = 0.5f;
			tween.enabled = false;
		}
		// As in the scene: the end of the black fade (either way) calls HalfWay.
		EventDelegate.Add(fade.blackTween.onFinished, fade.HalfWay);
		FadeTarget target = new GameObject("minigame").AddComponent<FadeTarget>();
		fade.target = target.gameObject;
		NGUITools.SetActive(root, false);

		fade.Fade("Dessert time");
		EngineLoop.Frames(20);

		// Faded up after 0.5 s; HalfWay now holds the black for a second before fading back.
		Assert.Equal(1f, black.alpha, 3);
		Assert.Equal(1f, fade.fadeText.alpha, 3);
		Assert.False(fade.restaurantFlow.nextButton.gameObject.activeSelf);
		Assert.True(root.activeSelf);
		Assert.Equal(0, target.finishedFades);

		EngineLoop.Frames(45);

		Assert.Equal(0f, black.alpha, 3);
		Assert.False(root.activeSelf);
		Assert.Equal(1, target.finishedFades);
	}
}
