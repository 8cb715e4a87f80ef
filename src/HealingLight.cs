using UnityEngine;

/// <summary>
/// Heals 0.2 per frame while the player is inside, so the rate depends on frame rate.
/// </summary>
public class HealingLight : MonoBehaviour
{
    bool playerInRange;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == CharController.Get().gameObject)
        {
            playerInRange = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject == CharController.Get().gameObject)
        {
            playerInRange = false;
        }
    }

    // Update is called once per frame
    private void Update()
    {
        if (playerInRange)
        {
            CharController.Get().Heal(0.2f);
        }
    }
}
