/*
 * PrepareCameraPos reparents the camera to the player's third-person anchor and subscribes
 * AdjustCamera. AdjustCamera then moves the camera's local position toward the anchor's origin
 * each frame until every axis is within 0.2, at which point it zeroes the rotation and calls
 * StartTutorialStage. StartTutorialStage enables charController and player input and turns off the
 * Animator on charController's object. OpenGate only sets the gate animator's IsOpened flag.
 */
using UnityEngine;
public class PlayerAnimation : MonoBehaviour
{
    public Animator gateAnimator;
    public CharController charController;

    public void OpenGate()
    {
        gateAnimator.SetBool("IsOpened", true);
    }

    public void PrepareCameraPos()
    {
        MainCam.Get().transform.parent = MainCam.Get().thirdPersonAnchor.transform;
        TimeManagement.timeDepUpdate += AdjustCamera;
    }


    private void AdjustCamera()
    {
        Vector3 pos = MainCam.Get().transform.localPosition;
        float adjustmentSpeed = 2f;
        // absoluteMax is never zero when the multipliers are used, because that branch needs some
        // axis above 0.2.
        float absoluteMax = Mathf.Max(Mathf.Abs(pos.x), Mathf.Abs(pos.y), Mathf.Abs(pos.z));

        // Each axis moves in proportion to its share of the largest axis, so they arrive together:
        // pos (4, 0, -8) gives multipliers (0.5, 0, 1) and steps to (3, 0, -6).
        Vector3 multiplier = new Vector3(Mathf.Abs(pos.x)/absoluteMax, Mathf.Abs(pos.y)/ absoluteMax, Mathf.Abs(pos.z)/ absoluteMax);
        // Any axis within 2 of zero snaps to zero, and steps are per frame, not scaled by
        // deltaTime.
        if (Mathf.Abs(pos.x) > 0.2f || Mathf.Abs(pos.y) > 0.2f || Mathf.Abs(pos.z) > 0.2f)
        {

            if (pos.x > 2f)
            {
                pos.x -= adjustmentSpeed * multiplier.x;
            }
            else if(pos.x < -2f)
            {
                pos.x += adjustmentSpeed * multiplier.x;
            }
            else
            {
                pos.x = 0f;
            }

            if (pos.y > 2f)
            {

                pos.y -= adjustmentSpeed * multiplier.y;
            }
            else if (pos.y < -2f)
            {
                pos.y += adjustmentSpeed * multiplier.y;
            }
            else
            {
                pos.y = 0;
            }

            if (pos.z > 2f)
            {
                pos.z -= adjustmentSpeed * multiplier.z;
            }
            else if (pos.z < -2f)
            {
                pos.z += adjustmentSpeed * multiplier.z;
            }
            else
            {
                pos.z = 0;
            }
        }
        else
        {
            // Unsubscribing first makes the tutorial start run once.
            TimeManagement.timeDepUpdate -= AdjustCamera;
            AdjustAngle();
            StartTutorialStage();
        }

        MainCam.Get().transform.localPosition = pos;
    }

    private void AdjustAngle()
    {
        MainCam.Get().transform.localEulerAngles = Vector3.zero;
    }

    public void StartTutorialStage()
    {
        charController.enabled = true;
        CharController.Get().EnablePlayerInput();
        charController.gameObject.GetComponent<Animator>().enabled = false;
    }
}
