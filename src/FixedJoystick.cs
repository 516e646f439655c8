/*
 * Uses the Joystick base behaviour as is, with no overrides.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FixedJoystick : Joystick
{

}
