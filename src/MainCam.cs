/*
 * Drives a looping twirl image effect once EnableTwirling is called. Control passes through four
 * handlers on TimeManagement.timeDepUpdate, each unsubscribing itself and subscribing the next,
 * with timer shared between them. The cycle is one second raising the angle at 15 per second, a
 * five-second hold, five seconds more at the same rate, then ten seconds in which the angle is
 * unwound before phase one starts again. Calling EnableTwirling again adds a second cycle running
 * alongside the first.
 */
using UnityEngine;

public class MainCam : MonoBehaviour
{
    static MainCam singleton;
    public GameObject thirdPersonAnchor;
    private float timer;

    private float storedAngle;
    public UnityStandardAssets.ImageEffects.Twirl twirl;

    private float twirlCooldown = 10f;
    private float twirlTimer = 10f;
    private float twirlSpeed = 15f;

    public static MainCam Get()
    {
        return singleton;
    }

    private void Awake()
    {
        singleton = this;
    }

    public void EnableTwirling()
    {
        TimeManagement.timeDepUpdate += TwirlControl_phase1;
        timer = 1;
        twirl.angle = 0;
    }


    void TwirlControl_phase1()
    {
        timer -= Time.deltaTime;
        if (timer > 0)
        {
            twirl.angle += twirlSpeed * Time.deltaTime;
        }
        else
        {
             timer = 5;
            TimeManagement.timeDepUpdate -= TwirlControl_phase1;
            TimeManagement.timeDepUpdate += TwirlControl_phase2;
        }
    }
    void TwirlControl_phase2()
    {
        timer -= Time.deltaTime;
        if (timer <= 0)
        {
            timer = 5;
            TimeManagement.timeDepUpdate -= TwirlControl_phase2;
            TimeManagement.timeDepUpdate += TwirlControl_phase3;
        }
    }

    void TwirlControl_phase3()
    {
        timer -= Time.deltaTime;
        if (timer > 0)
        {
            // 5 * twirlSpeed / 5 equals the phase-one rate, so these five seconds add about 75 to
            // the angle on top of phase one's 15.
            twirl.angle += 5 * twirlSpeed * Time.deltaTime/5;
        }
        else
        {
                // The peak angle is stored so AwaitingTwirl subtracts it per second, bringing the
                // angle to about zero in one second (about 90 per second from 90), after which
                // subtraction stops.
                storedAngle = twirl.angle;
                timer = 10;
                TimeManagement.timeDepUpdate -= TwirlControl_phase3;
                TimeManagement.timeDepUpdate += AwaitingTwirl;
        }
    }
    void AwaitingTwirl()
    {
        timer -= Time.deltaTime;
        if (twirl.angle > 0)
        {
            twirl.angle -= storedAngle * Time.deltaTime;
        }
        if (timer <= 0)
        {
            TimeManagement.timeDepUpdate -= AwaitingTwirl;
            timer = 1;
            TimeManagement.timeDepUpdate += TwirlControl_phase1;
        }
    }

}
