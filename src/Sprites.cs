/*
 * Groups the checkpoint icon and control button sprites so the inspector can assign them together
 * as one serializable block.
 */
using UnityEngine;


[System.Serializable]
public class Sprites
{
    public UISprite _CheckpointAIcon;
    public UISprite _CheckpointBIcon;
    public UISprite _CheckpointCIcon;
    public UISprite _LeftButton;
    public UISprite _RightButton;
    public UISprite _UpButton;
    public UISprite _AccButton;
    public UISprite _BrakeButton;
    public UISprite _ReplayButton;
}
