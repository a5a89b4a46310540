using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The aiming stick: a LeftJoystick that also shows the bow while pressed and hides it on release.
/// </summary>
public class RightJoystick : LeftJoystick
{
    public override void OnPointerDown(PointerEventData ped)
    {
        base.OnPointerDown(ped);
        pscript.RightJoyDown();
    }
    public override void OnPointerUp(PointerEventData ped)
    {
        base.OnPointerUp(ped);
        pscript.RightUp();
    }
}
