/*
 * Keeps a countdown in whole seconds for the salon screen and shows it as m:ss, green while
 * positive and red with a leading minus at or below zero. Callers reset it to 60, subtract time,
 * or buy 10 extra seconds up to a cap of 120.
 */
using UnityEngine;

public class SalonClock : MonoBehaviour 
{
    public SalonScreen salon;
    public UILabel clockLabel;
    public UILabel extraTimeCostLabel;
    public UIButton extraTimeButton;
    public int timeLeft = 60;
    private int extraTimeCost;
    
    public void Reset()
    {
        timeLeft = 60;
        
        extraTimeCost = (int)PriceHelper.GetPriceFromHash("#price_salon_extra_time");
        extraTimeCostLabel.text = extraTimeCost + string.Empty;
        
        FillClock();
    }
    
    public void SubtractTime(int time)
    {
        timeLeft -= time;
        FillClock();
    }
    
    /// <summary>
    /// Buys 10 seconds for extraTimeCost coins, capped at 120. At 115 the player pays and the clock
    /// becomes 120; at 120 nothing is charged or added.
    /// </summary>
    public void AddTimeToClock()
    {
        if (Player.HasEnoughCoins(extraTimeCost)) 
        {
            if (timeLeft < 120) 
            {
                Top.RemoveCoinsFromPlayer((uint)extraTimeCost);
                timeLeft += 10;
                if (timeLeft > 120) 
                {
                    timeLeft = 120;
                }
                FillClock();
                salon.flowDatingAgency.audioSource.PlayOneShot(salon.flowDatingAgency.moneyAudio);   
            }     
        }            
        else 
        {
            KittyMessageUI kittyMessageUI = KittyMessageUI.MakeDefault();
            kittyMessageUI.position = KittyMessageScreenPosition.MiddleCenter;
            Top.Kitty.ShowComment("#kitty_not_enough_coins", kittyMessageUI);
        }
    }
    
    /// <summary>
    /// Integer division truncates toward zero. So -75 gives minutes -1 and seconds -15, shown as
    /// -1:15, and -5 gives 0 and -5, padded to 0-5 and then stripped to -0:05. Exactly 0 takes the
    /// red branch and shows -0:00.
    /// </summary>
    private void FillClock()
    {
        int minutes = 0;
        int seconds = 0;
        string secondsString = string.Empty;
        
        minutes = timeLeft / 60;
        seconds = timeLeft - (minutes * 60);
        if (seconds < 10 && seconds > -10) {
            secondsString = "0" + seconds;
        }
        else {
            secondsString = seconds.ToString();
        }
        
        if (timeLeft > 0) {
            clockLabel.color = Color.green;
            clockLabel.text = minutes + ":" + secondsString;
        }
        else {
            clockLabel.color = Color.red;
            clockLabel.text = "-" + Mathf.Abs(minutes) + ":" + secondsString.Replace("-", string.Empty);
        }
    }
}
