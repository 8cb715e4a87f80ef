/*
 * Tapping stops player movement input, then replaces the current scene with the one named
 * SecondScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class OfferingBowl : MonoBehaviour, ITappable
{

    public GameObject firstStage;
    public GameObject secondStage;

    public void PerformTap()
    {
            CharController.Get().DisablePlayerInput();
            SceneManager.LoadScene("SecondScene");
    }

   
}
