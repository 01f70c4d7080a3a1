/*
 * Declares four volume sources; None is zero and so the default.
 */
using UnityEngine;

public enum SynthSoundSource{
	None,
	MasterVolume,
	SFXVolume, 
	MusicVolume,
}
