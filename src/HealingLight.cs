using UnityEngine;

/// <summary>
/// Heals 0.2 per frame while anything is inside, so the rate depends on frame rate.
/// </summary>
public class HealingLight : MonoBehaviour
{
    /// <summary>
    /// A single flag: any one collider leaving clears it even if another is still inside.
    /// </summary>
    bool playerInrange;

    private void OnTriggerEnter(Collider other)
    {
        playerInrange = true;
    }

    private void OnTriggerExit(Collider other)
    {
        playerInrange = false;
    }

    // Update is called once per frame
    private void Update()
    {
        if (playerInrange)
        {
            CharController.Get().Heal(0.2f);
        }
    }
}
