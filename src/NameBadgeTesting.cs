using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Exercises NameBadge score and reputation animations. A new animated update is blocked until the
/// finished callback clears isUpdating.
/// </summary>
public class NameBadgeTesting : MonoBehaviour 
{
    public NameBadge nameBadge;

    bool isUpdating = false;
    /// <summary>
    /// Fractional accumulator, so holding A or S changes the integer reputation by 1 every 4
    /// frames.
    /// </summary>
    float incrRep = 0;


	void Start () 
    {
        // This is set up so you don't need to run the boot scene
        Player.character = ScriptableObject.CreateInstance<Character> ();

        Player.character.NewRandomCharacter();
        Player.NewPlayer(string.Empty);

        nameBadge.Populate();
	}
	
    void Update()
    {
        if (!isUpdating)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // While score can only be incremented by 80 it is very quick so lets test 1 frame increments
                DoScoreUpdate();
                isUpdating = true;
            }
            else if (Input.GetMouseButtonDown(1))
            {
                // Test whole number incrementation
                DoRepUpdate();
                isUpdating = true;
            }
            else if (Input.GetKey(KeyCode.A))
            {
                // Test rapid decrementation
                incrRep -= 0.25f;
                Player.reputationTotal = (int)incrRep;
                DoRepUpdateNoAnimation();
            }
            else if (Input.GetKey(KeyCode.S))
            {
                // Test rapid incrementation
                incrRep += 0.25f;
                Player.reputationTotal = (int)incrRep;
                DoRepUpdateNoAnimation();
            }
        }
    }

    void DoScoreUpdate()
    {
        Player.xpTotal += 80;
        Player.UpdateLevel();
        nameBadge.FillScores(false, true);

        // The handlers are assigned after FillScores starts; they are replaced each time, not
        // added.
        nameBadge.LevelChanged = new NameBadge.EventHandler(LevelChanged);
        nameBadge.ScoreAnimationFinished = new NameBadge.EventHandler(AnimationFinished);
    }

    void DoRepUpdate()
    {
        Player.reputationTotal += 7;
        Player.UpdateReputation();
        nameBadge.FillRepMeter(true);

        nameBadge.ReputationAnimationFinished = new NameBadge.EventHandler(AnimationFinished);
    }
    void DoRepUpdateNoAnimation()
    {
        Player.UpdateReputation();
        nameBadge.FillRepMeter(false);
    }

    //Called when score/rep update is finished
    void AnimationFinished()
    {
        isUpdating = false;
    }

    void LevelChanged()
    {
        print("Level Up");
        // The badge pauses at a level up and waits for ResumeAnimation, which is called here after
        // one second.
        StartCoroutine(ResumeLevelUp(1.0f));
        //resume the level up after a decent rest so the player has time to appreciate their 
        //awesome accomplishment
    }

    IEnumerator ResumeLevelUp(float delay)
    {
        yield return new WaitForSeconds(delay);
        nameBadge.ResumeAnimation();
    }
}
