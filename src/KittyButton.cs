/*
 * Keeps an NGUI coin label and an animated button in step with the player. The label is set from
 * the player's coin count on Awake and on request, and each update restarts a particle burst. The
 * onscreen flag stops the in and out clips from replaying when the button is already in that
 * position.
 */
using UnityEngine;

public class KittyButton : MonoBehaviour
{
    public UILabel 				coinTotal;
    public ParticleSystem 	coinChangePS;
    /// <summary>
    /// Starts true, so a first PlayAnimateIn does nothing until SetOffscreen or PlayAnimateOut
    /// clears the flag.
    /// </summary>
    private bool 				onscreen = true;

    void Awake()
    {
        coinTotal.text = Player.GetCoins().ToString();
    }
    public void Pressed() //called by a child
    {
        Top.pauseMenu.Paused();
    }
    public void UpdateCoinsToPlayerTotal()
    {
        // The coin total is cast to int before it is shown.
        UpdateCoinTotal((int)Player.GetCoins());
    }
    public void UpdateCoinTotal(int amount)
    {
        coinTotal.text = amount.ToString();

        if(coinChangePS != null)
        {
            // Calling Clear before Play restarts the burst from empty each time the total changes.
            coinChangePS.Clear();
            coinChangePS.Play();
        }
    }
    public void PlayAnimateIn()
    {
        NGUITools.SetActive(gameObject, true);

        if(!onscreen)
        {
            GetComponent<Animation>().Play("kittyButtonIn");
            onscreen = true;
        }
    }
    public void PlayAnimateOut()
    {
        // The object is activated even when sliding out so the clip can run, and it stays active
        // afterwards.
        NGUITools.SetActive(gameObject, true);

        if(onscreen)
        {
            GetComponent<Animation>().Play("kittyButtonOut");
            onscreen = false;
        }
    }
    public void SetOffscreen()
    {
        GetComponent<Animation>().Play("kittyButtonIn");
        
        // Sampling the in clip at time 0 snaps the button to the clip's first pose with no visible
        // motion. Disabling the state afterwards keeps it from advancing.
        AnimationState state = GetComponent<Animation>()["kittyButtonIn"];
        state.time = 0;
        GetComponent<Animation>().Sample();
        state.enabled = false;

        onscreen = false;

        NGUITools.SetActive(gameObject, false);
    }
    public void SetOnscreen()
    {
        NGUITools.SetActive(gameObject, true);

        GetComponent<Animation>().Play("kittyButtonIn");
        
        AnimationState state = GetComponent<Animation>()["kittyButtonIn"];
        // Setting the time to the clip's full length samples the final, fully-in pose.
        state.time = state.clip.length;
        GetComponent<Animation>().Sample();
        state.enabled = false;

        onscreen = true;
    }
}
