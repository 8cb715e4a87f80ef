/*
 * Moves a light around a loop of target objects at its own height, pausing one second at each, and
 * reports the player entering or leaving its trigger to CharController's light count. Movement
 * alternates between two handlers on TimeManagement.timeDepUpdate: CustomUpdate runs until the
 * light is within 0.5 units of its target, then WaitForCooldown runs for the pause before handing
 * back.
 */
using UnityEngine;

public class LightController : MonoBehaviour
{
  public GameObject[] movementTargets;
  private int targetIndex;

  private Vector3 velocity = Vector3.zero;
  public float smoothTime = 1f;

    public float movementCooldown = 1f;

    void Awake()
    {
        // Lights with no targets never subscribe and stay where they are.
        if(movementTargets.Length > 0)
        {
            TimeManagement.timeDepUpdate += CustomUpdate;
        }
    }

    void CustomUpdate()
    {
        MoveTowardsTarget();
    }

    void MoveTowardsTarget()
    {

        Vector3 posTarget = movementTargets[targetIndex].transform.position;
      // Keeps the light's own height so only horizontal distance decides arrival.
      posTarget.y = transform.position.y;
      transform.position = Vector3.SmoothDamp(transform.position, posTarget, ref velocity, smoothTime);

      if (Vector3.Distance(transform.position, posTarget) <= 0.5f)
      {
         targetIndex++;
         if(targetIndex >= movementTargets.Length)
         {
            targetIndex = 0;
         }

        TimeManagement.timeDepUpdate -= CustomUpdate;
        TimeManagement.timeDepUpdate += WaitForCooldown;
        // Reset on every arrival, so each pause lasts one second whatever the Inspector value was.
        movementCooldown = 1f;
        }
    }

    void WaitForCooldown()
    {
        movementCooldown -= Time.deltaTime;
        if (movementCooldown <= 0f)
        {
            TimeManagement.timeDepUpdate += CustomUpdate;
            TimeManagement.timeDepUpdate -= WaitForCooldown;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == CharController.Get().gameObject)
        {
            CharController.Get().InformAboutLightEnter();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject == CharController.Get().gameObject)
        {
            CharController.Get().InformAboutLightLeave();
        }
    }

}
