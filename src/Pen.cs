/*
 * Tapping swaps which path is active, then hides this object so it works once.
 */
using UnityEngine;
public class Pen : MonoBehaviour, ITappable
{

    public GameObject oldPath;
    public GameObject newPath;

    public void PerformTap()
    {
        newPath.SetActive(true);
        oldPath.SetActive(false);

        gameObject.SetActive(false);
    }
}
