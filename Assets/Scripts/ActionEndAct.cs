/*
 * Declares three distinct end-of-action choices; the other six names alias them.
 */
using UnityEngine;

public enum ActionEndAct{
	Nothing,
	DisableGameObject,
	DisableGOResc,
	Stay = Nothing,
	None = Nothing,
	Hide = DisableGameObject,
	Disable = DisableGameObject,
	Inactive = DisableGOResc
}
