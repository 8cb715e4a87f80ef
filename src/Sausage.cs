/*
 * Heals the touching player 100, capped at the maximum before obesity rises one level, then hides
 * itself.
 */
using UnityEngine;

public class Sausage : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject != CharController.Get().gameObject)
        {
            return;
        }
        CharController.Get().Heal(100f);
        gameObject.SetActive(false);
        CharController.Get().IncreaseObesity(1);
    }
}
