/*
 * A pooled coin placed in a row on the ride root that slides sideways each ride frame. If touched
 * during a ride, it hides its body, emits particles, adds its Score through FingerRider.AddCoin
 * and deactivates a second later. A chain is built by placing its first coin with AlignWithHeight
 * and each later one with AlignWithCoin on its predecessor.
 */
using UnityEngine;
using System.Collections.Generic;


public class Coin : MonoBehaviour, Fish
{
	Pool manager;
	
	
	public int Score;
	[HideInInspector]
	public float CoinSpeed = 100;
	[HideInInspector]
	public int Dir = 1;	
	[HideInInspector]
	public int StartPos = -500;
		
	public NSpriteBase BodySpr;
	public ParticleEmitter ParticleSystem;
	
	bool removing = false;

	Transform tr;
	
	
	public void AlignWithCoin(Coin prev)
	{
		transform.parent = FingerRider.main.Root;
		CoinSpeed = prev.CoinSpeed;
		Dir = prev.Dir;
		// Places this coin one body width plus 2 behind prev, against the motion: with Dir 1 and
		// width 40 it sits 42 units to the left.
		transform.localPosition = prev.transform.localPosition + new Vector3(BodySpr.Width + 2, 0, 0) * -Dir;
	}
	
	public void AlignWithHeight(float height, int dir, int start)
	{		
		StartPos = start;
		Dir = dir;
		
		transform.parent = FingerRider.main.Root;
		transform.localPosition = new Vector3(StartPos, height, -1);
		
		Alive = true;
	}
	
	void LateUpdate()
	{
		if (FingerRider.main.isRiding)
		{
			tr.localPosition += new Vector3(FingerRider.rideDeltaTime * CoinSpeed * Dir, 0, 0);
			
			// Uses world x, so the coin is killed once it passes ±400 on the side it moves toward.
			if ((tr.position.x < -400 && Dir == -1) || (tr.position.x > 400 && Dir == 1))
				ForceKill();
		}
	}
	
	void Start()
	{
		tr = transform;
	}
	
	void OnTriggerEnter(Collider c)
	{
		// removing stops OnTriggerStay from counting the coin again while it is still active.
		if (!removing && FingerRider.main.isRiding)
		{
			Alive = false;
		}
	}
	
	void OnTriggerStay(Collider c)
	{
		OnTriggerEnter(c);
	}
	
	System.Collections.IEnumerator waitAndForceKill()
	{
		yield return new WaitForSeconds(1);
		
		ForceKill();
	}
	
	public void ForceKill()
	{
		ParticleSystem.emit = false;
		gameObject.SetActiveRecursively(false);
	}
	
	public Pool Manager
	{
		get { return manager; }
		set { manager = value; }
	}
	
	public bool Alive 
	{
		get { return gameObject.active; }
		set 
		{
			if (value == true)
			{
				gameObject.SetActiveRecursively(true);
				removing = false;
				
				ParticleSystem.emit = false;
				BodySpr.Visible = true;
			}
			else
			{
				ParticleSystem.Emit();
				
				removing = true;
				BodySpr.Visible = false;
				StartCoroutine(waitAndForceKill());
				FingerRider.main.AddCoin(Score);
			}
		}
	}
}
