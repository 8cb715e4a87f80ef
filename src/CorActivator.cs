/*
 * Starts the player's health drain when this object starts.
 */
using UnityEngine;

public class CorActivator : MonoBehaviour
{
    
    void Start()
    {
        CharController.Get().EnableCorruptionTesting();
    }
}
