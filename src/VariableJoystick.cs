/*
 * Adds nothing to Joystick; all its behaviour comes from there.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class VariableJoystick : Joystick
{

}
