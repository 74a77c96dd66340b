/*
 * Runs one peg of the pachinko board in SplitTheBillGame. Populate resets the peg to its first
 * look. Each 2D collision either keeps a static peg as it is or steps a normal peg through darker
 * sprites until its collider turns off. Every hit, on either kind of peg, spawns a flash ring for
 * half a second and plays the bounce sound through splitTheBill.
 */
using UnityEngine;
using System.Collections;

public class PachinkoPeg : MonoBehaviour {
		
	private UISprite sprite;	

	private CircleCollider2D circleCollider;
	public SplitTheBillGame splitTheBill;
	/// <summary>
	/// A peg with this set never wears out and always stays at the static sprite.
	/// </summary>
	public bool wontDisappear;
	
	private int hitNumber;
	

	
	public void Populate()
	{
		NGUITools.SetActive(gameObject,true);	
		
		circleCollider = GetComponent<CircleCollider2D>();
		circleCollider.enabled = true;
		
		
		sprite = GetComponent<UISprite>();
		sprite.depth=6;
		// Populate must run before any collision, because the handler uses the sprite and collider
		// cached here.
		hitNumber = 0;
		
		if (wontDisappear)
			sprite.spriteName = "peg_static";
		else
			sprite.spriteName = "peg_bright";
	}
	
	void OnCollisionEnter2D (Collision2D collision) 
	{

		if (wontDisappear)
		{
			NGUITools.SetActive(gameObject,true);
			circleCollider.enabled = true;
			sprite.spriteName = "peg_static";
			sprite.depth = 6;
		} else {
			
			// The counter is incremented before the switch. The first hit therefore shows
			// peg_medium, the second peg_dark, and the third and later hits peg_empty.
			hitNumber ++;
			
			switch (hitNumber)
			{
				
				
				case 0 :
				NGUITools.SetActive(gameObject,true);
				circleCollider.enabled = true;
				sprite.spriteName = "peg_bright";
				sprite.depth = 6;
				break;
				
				
				case 1 :
				NGUITools.SetActive(gameObject,true);
				circleCollider.enabled = true;
				sprite.spriteName = "peg_medium";
				sprite.depth = 6;
				break;
				
				
				case 2 :
				NGUITools.SetActive(gameObject,true);
				circleCollider.enabled = true;
				sprite.spriteName = "peg_dark";
				sprite.depth = 6;
				break;
				
				default :
				NGUITools.SetActive(gameObject,true);
				sprite.spriteName = "peg_empty";
				// The collider is turned off so balls pass through the worn-out peg. Depth 4 draws
				// it below active pegs, which are at depth 6.
				circleCollider.enabled = false;
				sprite.depth = 4;
				break;
			}
		}
		

		// The ring is parented to the peg at local zero so the flash sits on it. DestroyRing
		// removes it after 0.5 s.
		GameObject ring = (GameObject)Instantiate(splitTheBill.hitFlashPrefab);
		ring.transform.parent = transform;
		ring.transform.localPosition = new Vector3(0,0,0);
		NGUITools.SetActive(ring, true);
		StartCoroutine(DestroyRing(ring));
		
		splitTheBill.PlayBounceSFX();
		
		
	}
	
	
	private IEnumerator DestroyRing(GameObject ring)
	{
		yield return new WaitForSeconds(0.5f);
		DestroyImmediate(ring);
	}
}
