/*
 * Central per-frame dispatcher: other scripts add and remove handlers on the static timeDepUpdate
 * delegate, and Update invokes them once per frame.
 */
using UnityEngine;

public class TimeManagement : MonoBehaviour
{
    static TimeManagement singleton;

    public static TimeDelegate timeDepUpdate;

    public static TimeManagement Get()
    {
        return singleton;
    }
    private void Awake()
    {
        singleton = this;
    }
    private void Update()
    {
        if(timeDepUpdate != null)
        {
            // Handlers added or removed during this call take effect next frame, because the
            // delegate being invoked does not change.
            timeDepUpdate();
        } 
    }

    public delegate void TimeDelegate();
}
