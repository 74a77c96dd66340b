/*
 * Builds a scrollable list of achievement rows by cloning a hidden template row, and shows or
 * hides a button that opens the platform's own achievement view. Populate runs on Start and can be
 * called again. Each call destroys the rows it made last time, creates a new set and then lays out
 * the grid again.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementsScreen : MonoBehaviour
{
		public MainMenu1 mainMenu1;
		public GameObject itemPrefab;
		public UIGrid grid;
		public UIScrollView scrollView;
		public UILabel nativeButtonLabel;
		public UIButton nativeAchievementsButton;
		private List<AchievementListItem> achievementItemList = new List<AchievementListItem> ();

		void Start()
		{
				Populate ();
		}

		public void Populate()
		{
				NGUITools.SetActive (gameObject, true);
				NGUITools.SetActive (itemPrefab, false);	// prefab is a template that is NEVER shown

				SetupList ();
				SetNativeButtonText ();
		}

		public void BackButton()
		{
				mainMenu1.ShowPlayerProfileScreen ();
		}

		public void NativeButton()
		{
				SocialStuff.ShowAchievements ();
		}

		private void SetupList()
		{
				// destroy previous
				for (int i = 0; i < achievementItemList.Count; i++) {
						NGUITools.Destroy (achievementItemList [i].gameObject);
				}

				achievementItemList.Clear ();

				// create new
				for (int i=0; i < AchievementManager.totalNumberOfAchievements + 1; i++) {
						GameObject tmp = GameObject.Instantiate (itemPrefab) as GameObject;
						// Parenting to the template's parent puts each clone in the grid's
						// container. Scale and position are reset after reparenting.
						tmp.transform.parent = itemPrefab.transform.parent;
						tmp.transform.localScale = new Vector3 (1, 1, 1);
						tmp.transform.localPosition = new Vector3 (0, 0, 0);

						AchievementListItem item = tmp.GetComponent<AchievementListItem> ();
						item.Populate (i, i % 2 == 0);
						achievementItemList.Add (item);	
			
						tmp.name = i.ToString ();
			
						NGUITools.SetActive (tmp, true);
				}
		
				// Reposition lays out the new rows, then ResetPosition moves the scroll view back
				// to its start for the new content.
				grid.Reposition ();
				scrollView.ResetPosition ();
		}

		private void SetNativeButtonText()
		{
				// The button is shown only when DRMFree is false, and it is then labelled with the
				// platform's list name.
				if (!SocialStuff.DRMFree) {
						nativeButtonLabel.text = SocialStuff.achievementListName;
						NGUITools.SetActive (nativeAchievementsButton.gameObject, true);
				} else {
						NGUITools.SetActive (nativeAchievementsButton.gameObject, false);
				}
		}
}
