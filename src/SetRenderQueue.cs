using UnityEngine;

/// <summary>
/// Adds the ability to change the renderqueue order of your NGUI sprites in the editor and at runtime
/// </summary>
public class SetRenderQueue : MonoBehaviour {
	
	private Material mMat;
	
	/// <summary>
	/// The renderQueue to set the UI sprite material to.
	/// </summary>
	public int renderQueue = 3000;
	
	void Start()
	{
		Renderer ren = GetComponent<Renderer>();
		if ( ren == null )
		{
		    ParticleSystem particleSystem = GetComponent<ParticleSystem>();
			if ( particleSystem != null )
			{
				ren = particleSystem.GetComponent<Renderer>();
			}
		}
		if ( ren != null ) 
		{
			// Copying the shared material confines the queue change to this renderer; OnDestroy
			// frees the copy.
			mMat = new Material(ren.sharedMaterial);
			mMat.renderQueue = renderQueue;
			ren.material = mMat;
		}
	}
	
	void OnDestroy()
	{
		if ( mMat != null )
		{
			Destroy(mMat);
		}
	}
}
