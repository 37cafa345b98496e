/*
 * Groups seventeen Renderer references, one per part of the bike or rider, in a plain serializable
 * class; Unity serializes such a class inline and shows it as a nested block in the inspector of
 * whichever component holds a field of this type.
 */
using UnityEngine;


/// <summary>
/// Inspector slots for the bike's and rider's renderers that MaterialSetup fills.
/// </summary>
[System.Serializable]
public class VehicleMesh
{
    public Renderer _vehicle;
    public Renderer _details;
    public Renderer _frontLeftWheel;
    public Renderer _frontRightWheel;
    public Renderer _rearLeftWheel;
    public Renderer _rearRightWheel;
    public Renderer _leftBoot;
    public Renderer _rightBoot;
    public Renderer _body;
    public Renderer _head;
    public Renderer _helmet;
    public Renderer _rightHand;
    public Renderer _leftHand;
    public Renderer _padKneeLeft;
    public Renderer _padKneeRight;
    public Renderer _padElbowLeft;
    public Renderer _padElbowRight;
}
