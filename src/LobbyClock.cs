/*
 * Counts down to the next lobby client, whose due time is Player.lastClientCreatedDateTime plus
 * Player.nextQueueClientTimespan. Lobby turns it on with Populate and off with Hide. While on,
 * Update redraws the time left and, at zero, has the lobby add one client and rebuild.
 * CheckForNewClientsOnEntry adds clients that fell due while the lobby was closed.
 */
using System;
using UnityEngine;

public class LobbyClock : MonoBehaviour {
    public Lobby lobby;
    public UILabel timeLabel;
    public GameObject reputationArrow;

    private float lastTime = 0f;
    private bool updateClock = false;

    public bool IsActive {
        get { return this.updateClock; }
    }

    public void Populate() {
        NGUITools.SetActive(gameObject, true);
        updateClock = true;
        UpdateReputation();
    }

    public void Hide() {
        NGUITools.SetActive(gameObject, false);
        updateClock = false;
    }

    /// <summary>
    /// Adds at most two: one if the current deadline has passed, and a second if a further
    /// GetQueueClientTimespan has also passed. With the last client 5 minutes ago, a 3 minute span
    /// and a 1 minute next span, both deadlines are past and two are added.
    /// </summary>
    public void CheckForNewClientsOnEntry() {
        // add up to 2 clients if enough time has passed
        if(Top.queueSize < 3 && Player.CombinedLevel() > 1) {
            int amountOfCharsToAdd = 0;
            TimeSpan timeSpan = Player.lastClientCreatedDateTime.Add(Player.nextQueueClientTimespan) - DateTime.UtcNow;
            float totalSeconds = (float)timeSpan.TotalSeconds;
            if(totalSeconds <= 0f) {
                amountOfCharsToAdd++;

                // find the correct wait time for the next client - if 1 has been created
                TimeSpan newTimespan = Player.GetQueueClientTimespan();
                totalSeconds = (float)(Player.lastClientCreatedDateTime.Add(Player.nextQueueClientTimespan + newTimespan) - DateTime.UtcNow).TotalSeconds;
                if(totalSeconds <= 0f) {
                    amountOfCharsToAdd++;
                }

                lobby.CreateNewCharacters(amountOfCharsToAdd, false);
            }
        }
    }

    private void Update() {
        if(updateClock) {
            UpdateClock();
        }
    }

    /// <summary>
    /// Redraws whenever the seconds value changes. CreateNewCharacters resets the creation time, so
    /// the next frame starts a fresh countdown.
    /// </summary>
    private void UpdateClock() {
        TimeSpan timeSpan = Player.lastClientCreatedDateTime.Add(Player.nextQueueClientTimespan) - DateTime.UtcNow;
        float totalSeconds = (float)timeSpan.TotalSeconds;
        if(totalSeconds != lastTime) {
            lastTime = totalSeconds;
            UpdateClockDisplay(timeSpan);
            if(timeSpan.TotalSeconds <= 0) {
                lobby.CreateNewCharacters(1, true);
                timeLabel.text = "--:--";
            }
        }
    }

    private void UpdateClockDisplay(TimeSpan timespan) {
        // Only the Minutes and Seconds parts are shown, so 1 hour 2 minutes 5 seconds reads 2:05.
        timeLabel.text = String.Format("{0:0}:{1:00}", timespan.Minutes, timespan.Seconds);
    }

    private void UpdateReputation() {
        // A reputation total of 50 turns the arrow by -90 degrees.
        reputationArrow.transform.localEulerAngles = new Vector3(0f, 0f, Player.reputationTotal * -1.8f);
    }
}
