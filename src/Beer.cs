/*
 * Tapping swaps which path is active, starts the camera's twirl cycle, then hides this object.
 */
using UnityEngine;
public class Beer : MonoBehaviour, ITappable
{

    public GameObject oldPath;
    public GameObject newPath;

    public void PerformTap()
    {
        newPath.SetActive(true);
        oldPath.SetActive(false);

        MainCam.Get().EnableTwirling();

        gameObject.SetActive(false);
    }
}
