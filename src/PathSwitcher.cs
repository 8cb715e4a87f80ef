/*
 * Tapping shows the new path and hides the old one, and can be repeated.
 */
using UnityEngine;

public class PathSwitcher : MonoBehaviour, ITappable
{
    public GameObject oldPath;
    public GameObject newPath;

    public void PerformTap()
    {
        newPath.SetActive(true);
        oldPath.SetActive(false);
    }
}
