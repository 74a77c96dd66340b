/*
 * Animates the pulsing hearts on the loading screen. Reset makes them invisible with staggered
 * scales, StartLoad fades them in, and EndLoad fades them out and then deactivates the object.
 * Throughout, each heart's scale swings between 95% and 100% of its original size.
 */
using UnityEngine;

public class PulseHeartsLoadingScreen : MonoBehaviour
{
	public LargeUIHeart[] hearts;
	
	private float[] defaultHeartScale;
	private bool[] scaleDown;
	
	private const float minScale = 0.95f;
	
	private float scaleRate = 0.4f;
	
	/// <summary>
	/// Init must run before Update or Reset touch the per-heart arrays; both Awake and Reset check
	/// this flag.
	/// </summary>
	private bool initialised = false;
	
	private bool fadingIn = false;
	private bool fadingOut = false;
	
	private float fadeInRate;
	private float fadeOutRate;
	
	private void Awake()
	{
		if( !initialised )
		{
			Init();
		}
	}
	
	private void Update()
	{
		if( fadingIn )
		{
			// The first heart's alpha serves as the shared fade value, and every heart is set to
			// it.
			float alpha = hearts[0].alpha;
			alpha += fadeInRate * Time.deltaTime;
			
			if( alpha >= 1f )
			{
				alpha = 1f;
				fadingIn = false;
			}
			
			for( int i = 0; i < hearts.Length; ++i )
			{
				hearts[i].alpha = alpha;
			}
		}
		else if( fadingOut )
		{
			float alpha = hearts[0].alpha;
			alpha -= fadeOutRate * Time.deltaTime;
			
			if( alpha <= 0f )
			{
				alpha = 0f;
				fadingOut = false;
				NGUITools.SetActive( gameObject, false );
			}
	
			for( int i = 0; i < hearts.Length; ++i )
			{
				hearts[i].alpha = alpha;
			}
		}
		
		// scale hearts
		for( int i = 0; i < hearts.Length; ++i )
		{
			float scale = hearts[i].transform.localScale.x;
			
			if( scaleDown[i] )
			{
				scale -= scaleRate * Time.deltaTime;
				
				if( scale < defaultHeartScale[i] * minScale )
				{
					scaleDown[i] = false;
				}
			}
			else
			{
				scale += scaleRate * Time.deltaTime;
				
				if( scale > defaultHeartScale[i] )
				{
					scaleDown[i] = true;
				}
			}
			
			hearts[i].transform.localScale = new Vector3( scale, scale, 1f );
		}
	}
	
	public void Reset()
	{
		if( !initialised ) Init();
		
		for( int i = 0; i < hearts.Length; ++i )
		{
			hearts[i].alpha = 0f;
			// Even hearts start shrinking and odd ones growing, from random start scales, so the
			// hearts pulse out of step.
			scaleDown[i] = ( i % 2 ) == 0 ? true : false;
			
			float scale = defaultHeartScale[i] * Random.Range( minScale, 1f );
			hearts[i].transform.localScale = new Vector3( scale, scale, 1f );
		}
		
		// Fading in takes one second and fading out a quarter second.
		fadeInRate  = 1f;
		fadeOutRate = 4f;

		fadingIn = false;
		fadingOut = false;
	}
	
	public void StartLoad()
	{
		fadingIn = true;
	}
	
	public void EndLoad()
	{
		fadingOut = true;
	}
	
	private void Init()
	{
		defaultHeartScale = new float[ hearts.Length ];
		scaleDown = new bool[ hearts.Length ];
		for( int i = 0; i < hearts.Length; ++i )
		{
			defaultHeartScale[i] = hearts[i].transform.localScale.x;
		}
		
		initialised = true;
	}
}
