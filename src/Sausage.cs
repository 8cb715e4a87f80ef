using UnityEngine;

/// <summary>
/// Fires for any collider entering, not only the player.
/// </summary>
public class Sausage : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        // Heals before raising obesity, so the health cap used is the one from before this food.
        CharController.Get().Heal(100f);
        gameObject.SetActive(false);
        CharController.Get().IncreaseObesity(1);
    }
}
