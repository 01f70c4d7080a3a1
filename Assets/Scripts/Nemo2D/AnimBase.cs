using UnityEngine;
using System;

public abstract class AnimBase : NSprite {
		
	public delegate void HandlerAnimationEnded(AnimBase anim);
    public event HandlerAnimationEnded OnAnimationEnded;

    public delegate void HandlerAnimationLooped(AnimBase anim);
    public event HandlerAnimationLooped OnAnimationLooped;

	public delegate void HandlerAnimationStarted(AnimBase anim);
    public event HandlerAnimationStarted OnAnimationStarted;

	//*****************public

    /// <summary>
    /// The play on start.
    /// set to true to play on scene start
    /// </summary>
	public bool PlayOnStart = false;

    /// <summary>
    /// Automatic the play set.
    /// </summary>
	public int AutoPlaySet = 0;
        	
    /// <summary>
    /// Gets or sets the current set.
    /// </summary>
    /// <value>
    /// index of the animation set
    /// </value>
    public int CurrentSet
    {//-1 if no set playing now
        get { return _current_set; }
        // This only prepares the set; playback does not start until PlayAnim or ResumeAnim.
        set { PrepareForSet(value); }
    }

    /// <summary>
    /// Gets the current frame of animation.
    /// </summary>
    /// <value>
    /// index of the current frame
    /// </value>
    public int CurrentFrame
    {
        get { return _current_frame; }
        set { _current_frame = value; SetFrame(value); }
    }

	//***************  Unity API
	
	// Use this for initialization
	void Start () {			
		UseManualCoord = true; // I dunno, but if not set - it'll not work correctly,,, MAYBE, it's indexer bug or smthng
        
		// The isPlaying check keeps the animation from starting when Start runs outside play mode.
		if(PlayOnStart && Application.isPlaying)
			PlayAnim(AutoPlaySet);		
	} //********************
	
	// Update is called once per frame
	void Update () 
	{		
		if(_playing)
		{				
			// _flow is progress through one play, from 0 to 1. With _time_scale 0.5, one play
			// lasts 2 s, so about 0.0083 is added per frame at 60 fps.
			_flow += Time.deltaTime*_time_scale*_play_dir;
			//якщо перейшли межі, вирівнюємо на цю межу
			if(_flow >= 1.0f || (_flow <= 0.0f && _play_dir == -1) ) 
			{				
				// Clamping to the edge makes sure the boundary frame is drawn before the animation
				// loops or ends. The lower edge counts only in reverse, because forward play
				// starts at 0.
				_flow = _play_dir == 1?1:0;
				                
                SetFlowFrame(); //выставляем фрейм

                _play_count++;
				// The check is an exact match and the count starts from 1, so a PlayCount of 0 or
				// less never ends the animation.
				if(_play_count == _current.PlayCount)
				{ //останній кадр                    
					DoEndAction();
					_playing = false;
                    notifyAnimationEnded(); //anim callback event
				}
				else
                { //анімація ще проигрується
					// Ping-pong keeps _flow at the edge and reverses direction. Plain looping
					// jumps back to the start instead.
					if(_current.PingPong) //націлимось на протилежний напрям (до початку або до кінця анімації)
						_play_dir *= -1;
					else //цикл без пінг-понгу, скинемо значення флоу
						_flow = 0;                    

					notifyAnimationLooped(); //animation callback event
				}			
			}	
			else
            { //ніяких виходів за межі не було, просто виставляємо кадр
                SetFlowFrame();				
			}
		}				
	} //***********************

    protected void notifyAnimationEnded()
    {
        if (OnAnimationEnded != null)
            OnAnimationEnded(this);
    }

    protected void notifyAnimationStarted()
    {
        if (OnAnimationStarted != null)
            OnAnimationStarted(this);
    }

    protected void notifyAnimationLooped()
    {
        if (OnAnimationLooped != null)
            OnAnimationLooped(this);
    }

    //*******************public API


    /// <summary>
    /// Plaies the animation with the specified set index.    
    /// </summary>
    /// <param name='index'>Index.</param>
    ///         
    public void PlayAnim(int index)
	{	
		//playing this set of has already played
		if(index != _current_set) 
		{ //try to set up new anim
			// If the set cannot be prepared, the state stays as it was and no started event is
			// raised.
			if(!PrepareForSet(index))                			
				return;			

			_playing = true; //play flag up
		}
		else		
			_playing = true;						

		// Playing the set that is already current restarts it from the beginning.
		_flow = 0;
		_play_count = 0;
		_play_dir = 1;

        notifyAnimationStarted();
	} //*******************	

	/// <summary>
	/// Identify is the animation now being played or it is not.
	/// </summary>
    public bool isAnimPlaying()
	{		
		return _playing;
	}

    /// <summary>
    /// Stop the animation.
    /// </summary>
    public void StopAnim() //спинити анімацію
	{
		// _flow and _play_count are kept, so ResumeAnim continues from the same point.
		_playing = false;
	}

    /// <summary>
    /// Resume the animation.
    /// </summary>
    public void ResumeAnim()
	{
		_playing = true;
	}	

	//**************  prototype overrides  /***************

	protected override void _implUseManualCoord ()
	{ //need to set up UseManualCoord = true - or taken wrong frame, the bug...? MAYBE UseManualCoord indexer problem or smthng
		_UseManualCoord = true;
		base._implUseManualCoord ();
	} //************

    protected override void _implUpdateStaticCoord()
    {
        ManualCoord = _static_coord;
        base._implUpdateStaticCoord();
    } //***********

    
    //***************  STUFF

	//anim control
    protected abstract void SetFlowFrame(); //rendering frame depends on _flow (ease-ed) value
    protected abstract void SetFrame(int index);
    protected abstract bool PrepareForSet(int index);
	protected abstract void DoEndAction(); //at end of single play - if animation is looping, call only on last loop	
    
    //********
    protected int _current_set = -1;
    protected AnimDef _current;
    //************

	//playing params
	protected int _play_count;
	protected int _play_dir;
	protected int _current_frame;
	protected float _flow;
	protected float _time_scale;
	protected float _step;
	protected bool _playing;
}
