/*
 * Holds the game-wide static events that the components below subscribe to in OnEnable and drop in
 * OnDisable; invoking one, such as UI or Sec, calls each current listener.
 */
using UnityEngine;
using UnityEngine.Events;

public class Refresher
{
    public static UnityEvent Save = new UnityEvent();
    public static UnityEvent Load = new UnityEvent();
    public static UnityEvent Initiate = new UnityEvent();
    public static UnityEvent UI = new UnityEvent();
    public static UnityEvent Sec = new UnityEvent();
    public static UnityEvent Skin = new UnityEvent();
    public static UnityEvent Place = new UnityEvent();
    public static UnityEvent AfterDimensionChanged = new UnityEvent();
}
