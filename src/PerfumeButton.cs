/*
 * Drives the spray side of the perfume minigame. NGUI press, hover and drag events set a spraying
 * flag and show or hide the bottle. While the flag is set, Update counts spray time, spawns spray
 * clouds, keeps the sound playing and may poke the character. PerfumeUI resets sprayTimer and
 * reads it when the player finishes or cheats.
 */
using UnityEngine;

public class PerfumeButton : MonoBehaviour
{
	///object references
	public PerfumeUI perfumeUI;
	public GameObject perfumeNozzle;
	public GameObject perfumeBottle;
	public UICursor bottleCursor;
	public GameObject sprayPrefab;
	public AudioClip[] malePokedSFX;
	public AudioClip[] femalePokedSFX;

	Vector3 currentTouchPos;
	bool	spraying;
	/// <summary>
	/// Seconds spent spraying, summed over every press in a round; only PerfumeUI resets it.
	/// </summary>
	public float sprayTimer;

	void Update ()
	{
		if (spraying)
		{
			// Adds frame time, so holding the spray for 2.5 s adds about 2.5.
			sprayTimer += Time.deltaTime;
			// A new clone is made on every frame of spraying, placed at the nozzle and put under
			// the prefab's own parent.
			GameObject spray = (GameObject)GameObject.Instantiate(sprayPrefab);
			spray.transform.position = perfumeNozzle.transform.position;
			spray.transform.parent = sprayPrefab.transform.parent;

			spray.transform.localScale = new Vector3(1,1,1);
			NGUITools.SetActive(spray, true);
			if(perfumeUI.audioSource.isPlaying == false)
			{
				perfumeUI.audioSource.Play();
			}

			//poke character
			float xlo = perfumeNozzle.transform.position.x;
			float ylo = perfumeNozzle.transform.position.y;

			float xhi = 0.3f;
			float yhi = 0.2f;
			float xlo2 = 0.1f;
			float ylo2 = 0.1f;

			// A poke happens only when the nozzle's world position is in x 0.1 to 0.3 and y 0.1 to
			// 0.2 and no animation is playing, which stops the poke restarting every frame.
			if(xlo >= xlo2 && xlo <= xhi && ylo >= ylo2 && ylo <= yhi && perfumeUI.body.charAnim.anim.isPlaying == false)
			{
				perfumeUI.body.charAnim.anim.Play("characterAnim_poked01");
				// Integer Random.Range excludes 4, so each clip array needs at least four entries.
				int index = Random.Range(0, 4);
				
				if(Top.client.genderNumber == 0)
				{
					perfumeUI.audioSource.PlayOneShot(malePokedSFX[index]);
				}
				else
				{
					perfumeUI.audioSource.PlayOneShot(femalePokedSFX[index]);
				}
			}


		}
		else
		{
			if(perfumeUI.audioSource.isPlaying == true)
			{
				perfumeUI.audioSource.Stop();
			}
		}
	}

	public void OnHover (bool isOver)
	{
		NGUITools.SetActive(perfumeBottle, isOver);
		HideMousePointer(!isOver);
		// Any hover change stops spraying; a press or a drag back over the button starts it again.
		spraying = false;
	}
	
	public void OnPress (bool pressed)
	{
		// Any press event, a release included, shows the finished button, and also the cheat
		// button while cheating is still allowed.
		NGUITools.SetActive(perfumeUI.finishedButton.gameObject, true);
		if(perfumeUI.canCheat == true)
		{
			NGUITools.SetActive(perfumeUI.cheatButton.gameObject, true);
		}
		Top.Kitty.ForceHide();
		
		if(pressed == true)
		{
			spraying = true;
			NGUITools.SetActive(perfumeBottle, true);
			HideMousePointer(false);
			bottleCursor.transform.position = UICamera.lastWorldPosition;
		}
		else
		{
			spraying = false;
			NGUITools.SetActive(perfumeBottle, false);
			HideMousePointer(true);
		}
	}
	
	public void OnDragOver () 
	{
		spraying = true;
		NGUITools.SetActive(perfumeBottle, true);
		HideMousePointer(false);
	}
	
	public void OnDragOut () 
	{
		spraying = false;
		NGUITools.SetActive(perfumeBottle, false);
		HideMousePointer(true);
	}

	public void HideMousePointer(bool visible)
	{
	}
}
