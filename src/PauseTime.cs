/*
 * Freezes game time whenever this object is enabled; timeScale stays at 0 until other code
 * restores it.
 */
using UnityEngine;

public class PauseTime : MonoBehaviour
{
    void OnEnable()
    {
        Time.timeScale = 0;
    }
}
