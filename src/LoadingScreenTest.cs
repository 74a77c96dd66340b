/*
 * Spawns a rising heart every 0.35 seconds at a random x between -400 and 400 near the bottom, for
 * as long as the object stays active.
 */
using UnityEngine;
using System.Collections;

public class LoadingScreenTest : MonoBehaviour
{
	public GameObject loadingScreenHeartPrefab;
	
	private BetterList<GameObject> heartList = new BetterList<GameObject>();
	
	private void OnEnable()
	{
		// Each enable first destroys hearts left over from the previous activation so they do not
		// pile up.
		RemoveAllHearts();
		
		StartCoroutine( SpawnNewHeart() );
	}
	
	private IEnumerator SpawnNewHeart()
	{
		while( true )
		{
			GameObject heart = NGUITools.AddChild( gameObject, loadingScreenHeartPrefab );
			heart.transform.localPosition = new Vector3( Random.Range( -400f, 400f ), -320f, 0f );
			NGUITools.SetActive( heart, true );
			
			heartList.Add( heart );
			
			yield return new WaitForSeconds( 0.35f );
		}
	}
	
	private void RemoveAllHearts()
	{
		for( int i = 0; i < heartList.size; ++i )
		{
			Destroy( heartList[i] );
		}
		heartList.Clear();
	}
	
}
