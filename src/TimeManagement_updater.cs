using UnityEngine;

/// <summary>
/// Does nothing.
/// </summary>
public class TimeManagement_updater : MonoBehaviour
{
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
