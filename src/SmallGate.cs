/*
 * Tapping sets the assigned animator's IsOpened flag.
 */
using UnityEngine;

public class SmallGate : MonoBehaviour, ITappable
{

    public Animator smallGateAnimator;

    public void PerformTap()
    {
        smallGateAnimator.SetBool("IsOpened", true);
    } 
}
