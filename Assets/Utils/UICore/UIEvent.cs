/*
 * Lets one finger at a time work each control. The first touch claims the control by its index,
 * and only that index can move or release it; the matching virtual _ui method then runs. A cancel
 * frees the control whatever index it carries. While the control is disabled, every callback is
 * ignored.
 */
using UnityEngine;

public abstract class UIEvent : EasyColliderTouch {

	public int EventID;

	protected bool down_on_me = false;

	int down_index = -1;
    
	[SerializeField]
	 bool _Enabled=true;
  
	 public bool Enabled {
		    get {

				    return _Enabled;
		    }
    
		    set {
				    _Enabled = value;
				    _uiUpdateEnable ();
		    }
	 }
  
     protected override void _implColliderTouched (Vector3 pos, int index)
	 {
		    if (_Enabled) {
				    // A second finger is ignored until the first one releases or is canceled.
				    if (down_index != -1)
						    return;
				    down_index = index;
				    down_on_me = true;
				    _uiTouched (pos, index);
		    }
	 }
     protected override void _implColliderDetouched (Vector3 pos, int index)
	 {
		    if (_Enabled) {
				    if (down_on_me && down_index == index) {
						    down_index = -1;
						    down_on_me = false;
						    _uiDetouched (pos, index);
				    }
		    }
	 }
     protected override void _implColliderTouchCanceled (Vector3 pos, int index)
	 {
		    if (_Enabled) {
				    // The index is not compared, so a cancel with any index, including -1,
				    // releases the claim.
				    if (down_on_me) {
						    down_index = -1;
						    down_on_me = false;
						    _uiCanceled (pos, index);
				    }
		    }
	 }
     protected override void _implColliderTouchMoved (Vector3 pos, int index)
	 {
		    if (_Enabled) {
				    if (down_on_me && down_index == index) {
						    _uiMoved (pos, index);
				    }
		    }
	 }
	
	 protected virtual void _uiUpdateEnable ()
	 {
	 }
	 protected virtual void _uiTouched (Vector3 pos, int index)
	 {
		
	 }
	 protected virtual void _uiDetouched (Vector3 pos, int index)
	 {
		
	 }
	 protected virtual void _uiCanceled (Vector3 pos, int index)
	 {
		
	 }
	 protected virtual void _uiMoved (Vector3 pos, int index)
	 {
		
	 }
}
