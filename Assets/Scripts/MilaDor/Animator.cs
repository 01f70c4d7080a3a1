using System.Collections;
using UnityEngine;

/// <summary>
/// Five independent tweens on TargetSprite. Each stores a start value and a delta, and applies
/// start + eased flow × delta.
/// </summary>
[AddComponentMenu("Nemo 2D/Animator")]
public class Animator : MonoBehaviour {

	//CLASSES ************************

	public delegate void HandleActionEnded (Animator anim,AnimType t);
	public event HandleActionEnded OnActionEnded;

	[HideInInspector()]
	public NSpriteBase TargetSprite;	

	Vector2 start_size;
	Vector2 target_size;

	Vector3 start_pos;
	Vector3 target_pos;
	
	float target_z;
	float start_a;
	float target_a;
	Quaternion start_z;

	Color start_vc;
	Color target_vc;

	ActionSetting Fade;
	ActionSetting Move;
	ActionSetting Rotate;
	ActionSetting Scale;
	ActionSetting VertexColor;

	//the waits of the delayed actions, for their stop methods
	IEnumerator fade_wait, move_wait, rotate_wait, scale_wait, vertexcolor_wait;

	float flow_synch;
	
	void Awake()
	{
		_CheckForDisabling();
	}

	/// <summary>
	/// The component disables itself when all five channels are idle. Every *To call re-enables it.
	/// </summary>
	void _CheckForDisabling()
	{
		if(!Fade.playing && !Move.playing && !Rotate.playing && !Scale.playing && !VertexColor.playing)
			enabled = false;					
	}
		
	//локальный метод для роботы с акшенами
	void _CommonActionCheck(ref ActionSetting act,AnimType t)
	{
		// A PlayCount of zero or less never reaches the end branch.
		if(act.playedcount >= act.PlayCount && act.PlayCount > 0)
		{ //конец анимашки							
			act.playing = false;

			//notify
			if(OnActionEnded != null)
				OnActionEnded(this,t);

			// End actions deactivate TargetSprite's GameObject, not necessarily this one.
			switch(act.ActionEnd)
			{
			case ActionEndAct.DisableGameObject:
				TargetSprite.gameObject.active = false;
				break;
			
			case ActionEndAct.DisableGOResc:
				TargetSprite.gameObject.SetActiveRecursively(false);
				break;		

			case ActionEndAct.Nothing:				
				break;
			}

			_CheckForDisabling();
		}
		else
		{			
			// Without ping-pong, flow restarts from 0. With ping-pong, it turns back at 1 and
			// forward again at 0.
			if(!act.PingPong) //ping-pong выключен, возрат
				act.flow = 0; 
			else
			{				
				if(act.flow == 0) //рестор
					 act.playDir = 1;
				else //назад
					act.playDir = -1;
			}
		}		
	} //********************

	// Update is called once per frame
	void Update () 
	{			
		//**********  FADE ANIM		
		if(Fade.playing)
		{
			Fade.flow += Time.deltaTime * (1.0f/Fade.Duration) * (Fade.playDir);

			// The end is reached by passing 1 going forward, or passing 0 on the way back.
			if(Fade.flow >= 1.0f || (Fade.flow <= 0.0f && Fade.playDir == -1))
			{ //перешли границы, конец
				// Snaps to the exact boundary so the final value equals the target.
				Fade.flow = Fade.flow >= 1.0f?1:0; //выравниваем на границу							
				Fade.playedcount++;

				TargetSprite.SetAlpha(start_a + target_a * Fade.ease_flow()); 
		
				_CommonActionCheck(ref Fade,AnimType.Fade);
			}
			else //выставляем новую прозрачность
			{
				TargetSprite.SetAlpha(start_a + target_a * Fade.ease_flow()); 				
			}
		} //Fade	
		
		//**************** VERTEX COLOR ANIM
		if(VertexColor.playing)
		{
			VertexColor.flow += Time.deltaTime * (1.0f/VertexColor.Duration) * (VertexColor.playDir);

			if(VertexColor.flow >= 1.0f || (VertexColor.flow <= 0.0f && VertexColor.playDir == -1))
			{ //перешли границы, конец
				VertexColor.flow = VertexColor.flow >= 1.0f?1:0; //выравниваем на границу							
				VertexColor.playedcount++;				
				
				// Color math is per channel, so each channel moves by its own delta.
				TargetSprite.SetColor(start_vc + target_vc * VertexColor.ease_flow()); 
								
				_CommonActionCheck(ref VertexColor,AnimType.VertexColor);
			}
			else //выставляем новый цвет
			{
				TargetSprite.SetColor(start_vc + target_vc * VertexColor.ease_flow()); 				
			}
		} //VertexColor
			

		//**************** ROTATION ANIM
		if(Rotate.playing)
		{
			Rotate.flow += Time.deltaTime * (1.0f/Rotate.Duration) * (Rotate.playDir);

			if(Rotate.flow >= 1.0f || (Rotate.flow <= 0.0f && Rotate.playDir == -1))
			{ //перешли границы, конец
				Rotate.flow = Rotate.flow >= 1.0f ? 1 : 0; //выравниваем на границу							
				Rotate.playedcount ++; //делаем отметку о проигрывании				

				//выставлем предельные значения
				TargetSprite.transform.localRotation = 
					start_z * Quaternion.Euler(0,0,Rotate.ease_flow()*target_z);				
				
				_CommonActionCheck(ref Rotate,AnimType.Rotate);								
			}
			else //выставляем новое вращение
			{
				TargetSprite.transform.localRotation = 
					start_z * Quaternion.Euler(0,0,Rotate.ease_flow()*target_z); //устанавливаем позицию				
			}
		} //Rotate

		//*************** POSITION AAAAAAAAAAANIM
		if(Move.playing)
		{
			Move.flow += Time.deltaTime * (1.0f/Move.Duration) * (Move.playDir);

			if(Move.flow >= 1.0f || (Move.flow <= 0.0f && Move.playDir == -1))
			{ //перешли границы, конец
				Move.flow = Move.flow >= 1.0f?1:0; //выравниваем на границу							
				Move.playedcount++; //делаем отметку о проигрывании				

				//ставим позицию	
				TargetSprite.transform.localPosition = start_pos + Move.ease_flow()*target_pos;								

				_CommonActionCheck(ref Move,AnimType.Move);
			} 			
			else //выставляем новую позицию
			{
				TargetSprite.transform.localPosition = start_pos + Move.ease_flow()*target_pos;				
			}
		} //Movement

		//************* фіксим cкейл анімацію
		if(Scale.playing)
		{
			Scale.flow += Time.deltaTime * (1.0f/Scale.Duration) * (Scale.playDir);

			if(Scale.flow >= 1.0f || (Scale.flow <= 0.0f && Scale.playDir == -1))
			{ //перешли границы, конец
				Scale.flow = Scale.flow >= 1.0f? 1 : 0; //выравниваем на границу							
				Scale.playedcount++; //делаем отметку о проигрывании				

				//ставим размер	
				TargetSprite.Size = start_size + Scale.ease_flow()*target_size;
		
				_CommonActionCheck(ref Scale,AnimType.Scale);
			} 			
			else //выставляем новый размер
			{
				TargetSprite.Size = start_size + Scale.ease_flow()*target_size;
			}
		} //Scale				
		
		// Checked every frame, so a Stop* call also lets Update switch off.
		_CheckForDisabling();
	} //Update		

	
	//*************  API  //*************//*************//   

	//query actions statuses
	public bool isColoring()
	{
		return VertexColor.playing;
	}
	public bool isFading()
	{
		return Fade.playing;
	}
	public bool isMoving()
	{
		return Move.playing;
	}
	public bool isScaling()
	{
		return Scale.playing;
	}
	public bool isRotating()
	{
		return Rotate.playing;
	}
	public bool isPlaying()
	{
		return isRotating() || isScaling() || isMoving() || isFading() || isColoring();
	}
	
	//stop actions
	public void StopColoring()
	{ //останавливаем ColorTo
		VertexColor.playing = false;		                
        // Only the latest delayed start of a channel is tracked, so earlier pending ones still
        // fire.
        if(vertexcolor_wait != null) StopCoroutine(vertexcolor_wait);
	}
	public void StopFade()
	{ //останавливаем FadeTo
		Fade.playing = false;		                
        if(fade_wait != null) StopCoroutine(fade_wait);
	}
	public void StopMove()
	{ //останавливаем MoveTo
		Move.playing = false;		                
        if(move_wait != null) StopCoroutine(move_wait);
	}
	public void StopScale()
	{ //останавливаем ScaleTo
		Scale.playing = false;		                
        if(scale_wait != null) StopCoroutine(scale_wait);
	}
	public void StopRotate()
	{ //останавливаем RotateTo
		Rotate.playing = false;		                
        if(rotate_wait != null) StopCoroutine(rotate_wait);
	}	
	public void StopAll()
	{
		VertexColor.playing = Fade.playing = Move.playing = Scale.playing = Rotate.playing = false;
		// Also cancels every pending delayed start on all channels.
		StopAllCoroutines();		
	}

	//*************//*************//*************//*************//*************//*************//*************//*************//

	//*****
	//FADE
	//*****
	IEnumerator _FadeTo(float alpha, float wait)
	{		
        yield return new WaitForSeconds(wait);		
        // Start values are read when the wait ends, from the sprite as it is then.
        FadeTo(alpha,Fade);		
	} //wait
	public void FadeTo(float alpha, float wait, ActionSetting setting)	
	{		
		// This replaces the running fade at once. A fresh setting has playing false, so the alpha
		// holds until the wait ends.
		Fade = setting;
		StartCoroutine(fade_wait = _FadeTo(alpha, wait));
	} //with wait

	public void FadeTo(float alpha, ActionSetting setting)	
	{
		if(!enabled)
			enabled = true;

        Fade = setting;
		Fade.playing = true;

		start_a = TargetSprite.VertexColor.a; //устанавливаем  показатель непрозрачности
        // Stored as a delta. For example, from 0.25 to 1 gives 0.75.
        target_a = (alpha - start_a); //устанавливаем целевое расстояние по показателю непрозрачности
    }
	

	//****************
	// ****ROTATIOOOOOON
	//***************

	//Стартуем ротэйшн
	IEnumerator _RotateZTo(float z, float wait)
	{				
        yield return new WaitForSeconds(wait);
        RotateZTo(z,Rotate);        
	} //wait
	public void RotateZTo(float z, float wait, ActionSetting setting)
	{		
		Rotate = setting;
        StartCoroutine(rotate_wait = _RotateZTo(z, wait));
    } //with wait

	public void RotateZTo(float z, ActionSetting setting)
	{
		if(!enabled)
			enabled = true;

        Rotate = setting;
		Rotate.playing = true;

        start_z = TargetSprite.transform.localRotation; //сохраняем  показатель вращения
        // Euler z lies in 0..360, so going from 350 to 10 gives -340.
        target_z = (z - start_z.eulerAngles.z); //устанавливаем целевое расстояние		
    } //RotaTo

	//********************************
	//MMMMMMMMMMMMOOOOOOOOOOVEEEEEEEE
	//********************************

	IEnumerator _MoveTo(Vector3 pos, float wait)
	{			
        yield return new WaitForSeconds(wait);
        MoveTo(pos,Move);    
	}
	public void MoveTo(Vector3 pos, float wait, ActionSetting setting)
	{
        Move = setting;
        StartCoroutine(move_wait = _MoveTo(pos,wait));
    }//with wait

	public void MoveTo(Vector3 pos, ActionSetting setting)
	{
		if(!enabled)
			enabled = true;

        Move = setting;
		Move.playing = true;

		//стартова позиція
		start_pos = TargetSprite.transform.localPosition;
		target_pos = (pos - start_pos); //устанавливаем целевое расстояние			
	} //MoveTo


	//****************
	// ****SAAAAAAAAAAAAAAAMMMMEEEEEE as "ScAAAAAAle"
	//***************

	IEnumerator _ScaleTo(Vector2 size,float wait)	
	{				
        yield return new WaitForSeconds(wait);
        ScaleTo(size,Scale);
	} //_ScaleTo with wait

	public void ScaleTo(Vector2 size,float wait,ActionSetting setting)	
	{					
        Scale = setting;
		StartCoroutine(scale_wait = _ScaleTo(size,wait));
	} //ScaleTo

	public void ScaleTo(Vector2 size,ActionSetting setting)	
	{		
		if(!enabled)
			enabled = true;

        Scale = setting;
		Scale.playing = true;
				
		start_size = TargetSprite.Size; //сохраняем стартовый размер
		// Stored as a delta from the current size.
		target_size = (size - start_size); //устанавливаем целевой размер
	} //ScaleTo

	//*************
	// S********E*****
	//**********************
	//**********************

	IEnumerator _VertexColorTo(Color c, float wait)
	{		
		yield return new WaitForSeconds(wait);
		VertexColorTo(c,VertexColor);
    }
	public void VertexColorTo(Color c, float wait, ActionSetting setting) //с ожиданием
	{		
		VertexColor = setting;
        StartCoroutine(vertexcolor_wait = _VertexColorTo(c,wait));
    } //с ожиданием

	public void VertexColorTo(Color c, ActionSetting setting)
	{
		if(!enabled)
			enabled = true;

		VertexColor = setting;
		VertexColor.playing = true;

        start_vc = TargetSprite.VertexColor; //сохраняем  показатель вершинно цвета
        target_vc = (c - start_vc); //устанавливаем целевое расстояние
    } //VertexColorTo

	[ContextMenu("Test")]
	void Test()
	{
		// Editor check: after 2 seconds, rotates to 45 three times over 1 second each, then
		// deactivates the sprite's object recursively.
		RotateZTo(45f,2.0f,new ActionSetting(1.0f,3,ActionEndAct.DisableGOResc));
	}
}
