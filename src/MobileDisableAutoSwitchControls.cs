/*
 * Declares a component class that has no fields or behaviour.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class MobileDisableAutoSwitchControls: MonoBehaviour
{
}
