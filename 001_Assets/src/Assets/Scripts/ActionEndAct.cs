using UnityEngine;

public enum ActionEndAct{
	Nothing,
	DisableGameObject,
	DisableGOResc
}
