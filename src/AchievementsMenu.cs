/*
 * Closes the achievements menu by clearing the Enabled flag on this object's animator.
 */
using UnityEngine;

public class AchievementsMenu : MonoBehaviour
{
    public void CloseAchievementsMenu()
    {
        GetComponent<Animator>().SetBool("Enabled", false);
    }
}
