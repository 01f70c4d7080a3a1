using UnityEngine;

/// <summary>
/// A value type, so each animator keeps its own copy of the setting. Changing the caller's variable
/// afterwards has no effect on a running action.
/// </summary>
public struct ActionSetting {

	//simple settings
	public float Duration;
	public bool PingPong;
	/// <summary>
	/// Zero or less means endless.
	/// </summary>
	public int PlayCount;
	public EaseMode ActionEase;
	public ActionEndAct ActionEnd;
		
	//РАНТАЙМ ПАРАМЕТРЫ
	//STATE
	public bool playing;
	public float flow;
	/// <summary>
	/// 1 runs forward and -1 runs backward during ping-pong.
	/// </summary>
	public int playDir;
	public int playedcount;	
	
	public ActionSetting(float dur, int pc, bool pp, EaseMode em, ActionEndAct end)
	{		
		playing = false;
		flow = 0;
		playedcount = 0; 
		playDir = 1;
		
		//user settings
		ActionEnd = end;
		Duration = dur;
		PlayCount = pc;
		ActionEase = em;
		PingPong = pp;		
	}

	public ActionSetting(float dur, int pc, bool pp,ActionEndAct end)
	{		
		playing = false;
		flow = 0;
		playedcount = 0; 
		playDir = 1;
		
		//user settings
		ActionEnd = end;
		Duration = dur;
		PlayCount = pc;
		ActionEase = EaseMode.Linear;
		PingPong = pp;		
	}

	public ActionSetting(float dur, int pc, ActionEndAct end)
	{		
		playing = false;
		flow = 0;
		playedcount = 0; 
		playDir = 1;

		//user settings
		ActionEnd = end;
		Duration = dur;
		PlayCount = pc;
		ActionEase = EaseMode.Linear;
		PingPong = false;		
	}

	public ActionSetting(float dur, bool pp, EaseMode em)
	{		
		playing = false;
		flow = 0;
		playedcount = 0; 
		playDir = 1;
		
		//user settings
		ActionEnd = ActionEndAct.Nothing;
		Duration = dur;
		PlayCount = -1; //endless anim
		ActionEase = em;
		PingPong = pp;		
	}

	public ActionSetting(float dur) : this(dur, 1, false, EaseMode.Linear, ActionEndAct.Nothing)
	{ //once, linear
	}

	public ActionSetting(float dur, int pc, bool pp, EaseMode em) : this(dur, pc, pp, em, ActionEndAct.Nothing)
	{
	}

	public static ActionSetting ComeIn(float dur)
	{ //кубічне згорткування
		return new ActionSetting(dur,1,false,EaseMode.CubicOut,ActionEndAct.Nothing);
	}

	public static ActionSetting GoOut(float dur)
	{ //кубічне розгортання
		return new ActionSetting(dur,1,false,EaseMode.CubicIn,ActionEndAct.Nothing);
	}

	/// <summary>
	/// res true only disables the GameObject, and false disables it recursively.
	/// </summary>
	public static ActionSetting GoOut(float dur, bool res)
	{ //кубічне розгортання + остання дія
		if(res)
			return new ActionSetting(dur,1,false,EaseMode.CubicIn,ActionEndAct.DisableGameObject);
		else
			return new ActionSetting(dur,1,false,EaseMode.CubicIn,ActionEndAct.DisableGOResc);
	}	

	//функція скидання всіх параметрів (окрім виставляючих)
	public void ResetAction(float dur, int pc, bool pp, EaseMode em, ActionEndAct end)
	{
		//очищуємо муснуття ранітмс складової
		ResetPlayParams();
		
		//юзерські параметри
		Duration = dur;
		PlayCount = pc;
		ActionEase = em;
		PingPong = pp;
		ActionEnd = end;		
	}

	//метод сбросо ранитӌ параметров (для выставления, встречаешки)
	public void ResetPlayParams()
	{ //методы сброса раннтам параметров (для выставления)
		playing = false;
		flow = 0;
		playedcount = 0; 
		playDir = 1;
	}

	//обчислення флоу, з використанням аннімаційних кривих
	public float ease_flow()
	{  
		switch(ActionEase)
		{			
		case EaseMode.CubicInOut: //кубический вход/выход
			// Both halves meet at 0.5 when flow is 0.5. The second half gives (0 + 1) / 2 + 0.5 =
			// 1 when flow is 1.
			return (flow*2) < 1 ? 
				flow*flow*flow*4 //so цЫ SO................МЕГА бююютіфўл!!!!
					:
				((flow-1)*(flow-1)*(flow-1)*8+1) / 2 + 0.5f;

		case EaseMode.CubicIn: //кубический вход
			return flow*flow*flow;

		case EaseMode.CubicOut: //кубический выход
			// Maps 0 to 0 and 1 to 1, rising fastest at the start.
			return (flow - 1)*(flow - 1)*(flow - 1) +1;

		case EaseMode.BounceOut: //bounce out
			// Four parabolic arcs. Each bounce ends at 1, and at flow 1 the last gives 0.015625 +
			// 0.984375 = 1.
			if(flow < 1/2.75f)
				return 7.5625f*flow*flow;
			else if(flow < 2/2.75f)
				return 7.5625f*(flow - 1.5f/2.75f)*(flow - 1.5f/2.75f) + 0.75f;
			else if(flow < 2.5f/2.75f)
				return 7.5625f*(flow - 2.25f/2.75f)*(flow - 2.25f/2.75f) + 0.9375f;
			else
				return 7.5625f*(flow - 2.625f/2.75f)*(flow - 2.625f/2.75f) + 0.984375f;

		default: //линейное добавление		
			return flow;
		}
	} //end of EaseFlow
} //end of struct 'ActionSetting'
