/*
 * Holds inspector references to labels for date totals and AvatarDataTop entries for avatar
 * traits; it has no behaviour.
 */
using UnityEngine;

public class OnlineAvatarGUI : MonoBehaviour
{
    public UILabel totalDates;

    public UILabel totalSuccessful;

    public UILabel totalUnsuccessful;

    public UILabel totalWalkouts;

    public AvatarDataTop hairColour;

    public AvatarDataTop eyeColour;

    public AvatarDataTop starRating;

    public AvatarDataTop stereotype;

    public AvatarDataTop personality;
}
