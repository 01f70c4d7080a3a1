/*
 * Creates a GUIText object that shows the frames counted over roughly the last second, beside a
 * rate worked out from the current frame's deltaTime.
 */
using UnityEngine;

public class FPS : MonoBehaviour
{
	//Testing Vars
	public Font	font;
	public Color TextColor = Color.white;
		
	//Program Vars
	GUIText txt;
	GameObject obj;
	int interval_conter;
	float interval;
	int _lastf;
	void Start ()
	{
		obj = new GameObject();
		obj.transform.localPosition = new Vector3(0.01f, 0.05f, 0f);
		obj.name = "FPS & Timing";
		txt = (GUIText)obj.AddComponent(typeof(GUIText));
		txt.material.color = TextColor;
		txt.font = font;
		interval = 0f;
		interval_conter = 0;
	}
	
	void LateUpdate()
	{
		interval_conter++;
		// A window closes only after more than a second has passed, so the count can cover
		// slightly more than one second.
		if ((Time.timeSinceLevelLoad - interval) > 1f)
		{	
			interval = Time.timeSinceLevelLoad;
			_lastf = interval_conter;
			interval_conter = 0;
		}
	
		// deltaTime follows Time.timeScale, so cFPS reflects scaled time.
		txt.text = string.Format ("FPS: {0: #}   cFPS: {1: #.#}", _lastf, (1f / Time.deltaTime));
	}

} 
