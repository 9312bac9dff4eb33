/*
 * Text for a just-completed mission popup. SetMissionText picks the same format strings by mission
 * type as the menu mission box and fills in the target value. EnableAnimator fires the Enable
 * trigger and plays the sound. The class keeps no mission state and does no claiming.
 */
using UnityEngine;
using UnityEngine.UI;
public class MissionCompleteBox : MonoBehaviour
{
    public MissionManager missionManager;
    public Text missionText;
    public Animator animator;
    public AudioSource sound;

    public void SetMissionText(Mission mission)
    {

        // Stays empty for a type with no case below, so the label then becomes empty.
        string missionString = string.Empty;

        switch (mission.missionType)
        {
            case MissionType.DISTANCE:
                missionString = "SWING FOR {0}M";
                break;

            case MissionType.AIRTIME:
                missionString = "GET {0} SECOND(S) OF AIRTIME";
                break;

            case MissionType.LAVATIME:
                missionString = "BE IN LAVA FOR {0} SECOND(S)";
                break;

            case MissionType.BROKENCIRCLES:
                missionString = "BREAK THROUGH {0} CIRCLES";
                break;

            case MissionType.COLLECTEDCOINS:
                missionString = "COLLECT {0} COINS";
                break;

            case MissionType.FIRETIME:
                missionString = "STAY ON FIRE FOR {0} SECONDS";
                break;

            case MissionType.MAXVELOCITY:
                missionString = "REACH A VELOCITY OF {0} MPH";
                break;

            case MissionType.SPECIALPICKUP:
                missionString = "COLLECT {0} RAINBOW COIN";
                break;

            case MissionType.HIGHSPEED:
                missionString = "GO FAST FOR {0} SECOND(S)";
                break;

            case MissionType.BOUNCEONJELLY:
                missionString = "BOUNCE ON JELLY {0} TIME(S)";
                break;
        }

        // For example, BOUNCEONJELLY with target 3 reads BOUNCE ON JELLY 3 TIME(S).
        missionText.text = string.Format(missionString, mission.targetValue.ToString());
    }

    /// <summary>
    /// The text and the trigger are set by separate calls, so SetMissionText must run before this
    /// for the popup to show the right mission.
    /// </summary>
    public void EnableAnimator()
    {
        animator.SetTrigger("Enable");
        sound.Play();
    }

}
