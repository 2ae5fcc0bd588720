/*
 * An empty component type with no fields or methods.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class addon_tapjoy : MonoBehaviour
{
}
