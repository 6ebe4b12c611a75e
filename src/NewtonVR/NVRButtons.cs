/*
 * Identifiers for controller buttons, directional pad, face buttons, axes, touchpad, trigger and
 * stick.
 */
using UnityEngine;

namespace NewtonVR
{
    public enum NVRButtons
    {
        System,
        ApplicationMenu,
        Grip,
        DPad_Left,
        DPad_Up,
        DPad_Right,
        DPad_Down,
        A,
        B,
        X,
        Y,
        Axis0,
        Axis1,
        Axis2,
        Axis3,
        Axis4,
        Touchpad,
        Trigger,
        Back,
        Stick
    }
}
