/*
 * A pooled sprite whose Alive flag mirrors its object's active state; killing stops the sprite's
 * animations before deactivating the object and all its children.
 */
using UnityEngine;


public class WindedCircle : MonoBehaviour, Fish
{
	Pool manager;
	
	public NSpriteBase SpriteObj;
	public Transform Trans;
	
	public void ForceKill()
	{
		SpriteObj.animator.StopAll();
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
				gameObject.SetActiveRecursively(true);
			else
				ForceKill();
		}
	}
}
