/*
 * Declares the touch detection mode: none, sphere cast or ray cast.
 */
using UnityEngine;

public enum ColliderTouchMode { None, SphereCast, RayCast }
