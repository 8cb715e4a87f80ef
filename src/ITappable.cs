/*
 * Contract TapController calls when the player clicks an aimed-at object.
 */
using UnityEngine;

public interface ITappable
{
    void PerformTap();
}
