/*
 * Drives one rising heart on the loading screen: it fades in, holds for a random 0.8 to 1.25
 * seconds, then fades out and destroys itself, climbing 100 units per second throughout.
 */
using UnityEngine;
using System.Collections;

public class LoadingScreenHearts : MonoBehaviour
{
	public UISprite sprite;
	
	/// <summary>
	/// Alpha units per second: 2 fades in over half a second, 1 fades out over one second.
	/// </summary>
	public float fadeInRate  = 2f;
	public float fadeOutRate = 1f;
	
	private bool fadingIn = true;
	private bool fadingOut = false;
	
	private float alpha = 0f;
	
	private void Update()
	{
		if( fadingIn )
		{
			alpha += fadeInRate * Time.deltaTime;
			if( alpha >= 1f )
			{
				alpha = 1f;
				fadingIn = false;
				StartCoroutine( StartFadeOut() );
			}
		}
		else if( fadingOut )
		{
			alpha -= fadeOutRate * Time.deltaTime;
			if( alpha <= 0f )
			{
				Destroy( gameObject );
			}
		}
		
		sprite.alpha = alpha;
		
		Vector3 t = transform.localPosition;
		t.y += 100f * Time.deltaTime;
		transform.localPosition = t;
	}
	
	private IEnumerator StartFadeOut()
	{
		yield return new WaitForSeconds( Random.Range( 0.8f, 1.25f ) );
		
		fadingOut = true;
	}
}
