/*
 * Turns any flashlight object a caller passes in on or off through its active state.
 */
using UnityEngine;

public class FlashlightManager : MonoBehaviour
{
    public void TurnOnFlashlight(GameObject flashlight)
    {
        flashlight.SetActive(true);
    }
    public void TurnOffFlashlight(GameObject flashlight)
    {
        flashlight.SetActive(false);
    }
}
