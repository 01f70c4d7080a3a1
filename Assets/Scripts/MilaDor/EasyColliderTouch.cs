using UnityEngine;

[RequireComponent(typeof(Collider))]
public abstract class EasyColliderTouch : MonoBehaviour
{
	/// <summary>
	/// Subclasses that override Start must call base.Start, or no touch callbacks ever arrive.
	/// FingerManager.main must already exist when this runs.
	/// </summary>
	protected virtual void Start()
	{ //subscribe to needed events
		// Every instance receives events for all colliders. Filtering by collider happens in the
		// handlers below.
		FingerManager.main.OnColliderTouched += aColliderTouched;		
		FingerManager.main.OnColliderDetouched += aColliderDetouched;
		FingerManager.main.OnColliderTouchCanceled += aColliderTouchCanceled;
		FingerManager.main.OnColliderTouchMoved += aColliderTouchMoved;
    } //**************

    //** callback handler
    void aColliderTouched(Vector3 pos, int index, Collider c)
    {
        // collider is this object's own Collider, which RequireComponent guarantees. Events for
        // any other collider are ignored.
        if (c == collider)
        { //strictly our collider
            _implColliderTouched(pos, index);
        }            
    }

    void aColliderDetouched(Vector3 pos, int index, Collider c)
    {
        if (c == collider)
        { //strictly our collider            
            _implColliderDetouched(pos, index);
        }        
    }

    void aColliderTouchCanceled(Vector3 pos, int index, Collider c)
    {
        if (c == collider)
        { //strictly our collider            
            _implColliderTouchCanceled(pos, index);
        }        
    }

    void aColliderTouchMoved(Vector3 pos, int index, Collider c)
    {
        if (c == collider)
        { //strictly our collider            
            _implColliderTouchMoved(pos, index);
        }        
    }

    //pseudo abstract methods
    protected virtual void _implColliderTouched(Vector3 pos, int index)
    {
        //call back and tell to subclasses about event
    } //******

    /// <summary>
    /// The default bodies do nothing, so a subclass overrides only the events it needs.
    /// </summary>
    protected virtual void _implColliderDetouched(Vector3 pos, int index)
    {
        //call back and tell to subclasses about event
    } //***********

    protected virtual void _implColliderTouchCanceled(Vector3 pos, int index)
    {
        //call back and tell to subclasses about event
    } //************

    protected virtual void _implColliderTouchMoved(Vector3 pos, int index)
    {
        //call back and tell to subclasses about event
    } //*****************
}
