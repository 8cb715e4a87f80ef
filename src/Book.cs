/*
 * Tapping swaps which path is active, lowers the player's speed multiplier by 0.1, then hides this
 * object.
 */
using UnityEngine;

public class Book : MonoBehaviour, ITappable
{
    public GameObject oldPath;
    public GameObject newPath;

    public void PerformTap()
    {
        newPath.SetActive(true);
        oldPath.SetActive(false);
        CharController.Get().DecreaseSpeedMultipler(0.1f);
        gameObject.SetActive(false);
    }

}
