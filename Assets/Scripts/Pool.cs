/*
 * Creates a fixed number of prefab copies in Awake and hands them out by finding the first copy
 * not marked Alive. Each copy needs a component implementing Fish, which is told which pool owns
 * it. Awake raises Initialized. Start waits one fixed-update step, force-kills every copy unless
 * AliveOnStart is set, and then raises Ready, so listeners must subscribe before these run.
 * getNextFish lowers available_count and the free methods reset it, while FishCount recounts free
 * copies directly.
 */
using UnityEngine;
using System.Collections;

public enum PoolEvent
{
	Initialized,
	Ready,
	PoolFilled,
	PoolFreed,
	PoolForceFreed
};

public interface Fish {

    bool Alive { get; set; }
	 
	Pool Manager { get; set; }

    void ForceKill();
}



public class Pool : MonoBehaviour {

	public Transform ParentTransform;
	public GameObject Prefab;
	public int PrefabsPoolSize;
	public bool AliveOnStart;
	public Vector3 StartPosition;
	
	public event HandlePoolEvent OnPoolEvent;
	public delegate void HandlePoolEvent( Pool p, PoolEvent e );
	
	private Fish[] _pool;
	private int total_size;
	private int available_count;
	
	/// <summary>
	/// Gives direct access to a slot; an index outside 0 to Size minus 1 throws.
	/// </summary>
	public Fish this[ int index ]
	{
		get { return _pool[ index ]; }
	}
	
	public int Size
	{
		get { return _pool.Length; }
	}

	void Awake(){
		
		if( ParentTransform == null ){
			ParentTransform = transform;
		}
		
		_pool = new Fish[ PrefabsPoolSize ];
		
		GameObject go;
		for( int i = 0; i < PrefabsPoolSize; i++ ){
			
			go = Instantiate( Prefab ) as GameObject;
			go.name = Prefab.name + " " + i;
			go.transform.parent = ParentTransform;
			go.transform.position = StartPosition;
			
			// On a miss the loop stops, and this slot and all later slots stay null.
			_pool[ i ] = go.GetComponent( typeof( Fish ) ) as Fish;

			if( _pool[ i ] == null ){
				Debug.LogError( "GameObject "+Prefab.name+" doeas not have component Fish, so it cant live in a pool!" );
				break;
			}

            _pool[i].Manager = this;
		}
		
		if( OnPoolEvent != null ) OnPoolEvent( this, PoolEvent.Initialized );
	}
	
	
	IEnumerator Start () {
		
		yield return new WaitForFixedUpdate();
		
		// synchronize to fixed update time before killing the fish
		
		if( !AliveOnStart ){
			
			for( int i = 0; i < _pool.Length; i++ ){
				
				_pool[ i ].ForceKill();

			}

			// Every copy was just killed, so all slots count as available.
			available_count = Size;
		}
		
		if( OnPoolEvent != null ) OnPoolEvent( this, PoolEvent.Ready );
	}

    public Fish getNextFish()
    {
        // The scan starts at index 0, so low slots are reused first: if slots 0 and 1 are alive,
        // slot 2 is returned.
        for (int i = 0; i < PrefabsPoolSize; i++) {
            if (!_pool[i].Alive) {

                _pool[i].Alive = true;
                available_count--;
                return _pool[i];
            }
        }

        Debug.LogError("Pool is not big enough, no available fish found");

        // Null means every slot is alive, so callers must check for it.
        return null;
    }
	
	public void FreePool(){
		
		foreach (Fish f in _pool) {
            f.Alive = false;	
		}

		available_count = 0;
	}
	
	/// <summary>
	/// Counts free copies by scanning Alive flags instead of reading available_count.
	/// </summary>
	public int FishCount{ get { 
			
			int c = 0;
			
			for( int i = 0; i < PrefabsPoolSize; i++ ){
				if( !_pool[ i ].Alive ){
					c++;
				}
			}
			
			return c;

		}}
	
	/// <summary>
	/// Unlike FreePool, this calls ForceKill on each fish instead of only clearing Alive.
	/// </summary>
	public void ForceFreePool(){
		
		available_count = 0;
		
		foreach( Fish f in _pool ){
			
			f.ForceKill();
		}
	}
	
}
