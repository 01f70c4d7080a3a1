/*
 * Animates the end-of-game labels and numbers into place. Start records each element's layout
 * position. Each Show call first pushes labels 800 units right and numbers 800 units left of those
 * positions, writes the texts, then moves every element back with a rising timing argument. Start
 * must therefore run before any Show call.
 */
using UnityEngine;


public class EndGameResult : MonoBehaviour
{
	static EndGameResult refrence;
	
	public GOAnimator TopSpeed;
	public GOAnimator Score;
	public GOAnimator AvSpeed;
	
	public GOAnimator TopSpeedNum;
	public GOAnimator ScoreNum;
	public GOAnimator AvSpeedNum;
	
	public TextMesh TopSpeedNumTxt;
	public TextMesh ScoreNumTxt;
	public TextMesh ScoreNumShadowTxt;
	public TextMesh AvSpeedNumTxt;
	
	/// <summary>
	/// Layout positions captured in Start; DisposeResults offsets from them and the Show methods
	/// move back to them.
	/// </summary>
	Vector3 dp_topspeed;
	Vector3 dp_score;
	Vector3 dp_avspeed;
	
	Vector3 dp_topspeednum;
	Vector3 dp_scorenum;
	Vector3 dp_avspeednum;
	
	public static EndGameResult main
	{
		get { return refrence; }
	}
	
	void Awake()
	{ refrence = this; }
	
	void Start()
	{
		dp_score = Score.transform.localPosition;
		dp_topspeed = TopSpeed.transform.localPosition;
		dp_avspeed = AvSpeed.transform.localPosition;
		dp_avspeednum = AvSpeedNum.transform.localPosition;
		dp_topspeednum = TopSpeedNum.transform.localPosition;
		dp_scorenum = ScoreNum.transform.localPosition;
	}
	
	void DisposeResults()
	{
		// Labels start off to the right and numbers off to the left, so the two slide toward each
		// other.
		TopSpeed.transform.localPosition = dp_topspeed + new Vector3(800, 0, 0);
		TopSpeedNum.transform.localPosition = dp_topspeednum + new Vector3(-800, 0, 0);
		Score.transform.localPosition = dp_score + new Vector3(800, 0, 0);
		ScoreNum.transform.localPosition = dp_scorenum + new Vector3(-800, 0, 0);
		AvSpeed.transform.localPosition = dp_avspeed + new Vector3(800, 0, 0);
		AvSpeedNum.transform.localPosition = dp_avspeednum + new Vector3(-800, 0, 0);
	}
	
	public void ShowUltimateResult(int score, int speed, int avspeed)
	{
		DisposeResults();
		
		// The shadow text receives the same string so both layers match.
		ScoreNumTxt.text = ScoreNumShadowTxt.text = score.ToString();
		TopSpeedNumTxt.text = speed.ToString() + " KM/H";
		AvSpeedNumTxt.text = avspeed.ToString() + " KM/H";
		
		TopSpeed.MoveTo(dp_topspeed, 1, ActionSetting.ComeIn(0.5f));
		TopSpeedNum.MoveTo(dp_topspeednum, 1.5f, ActionSetting.ComeIn(0.5f));
		
		AvSpeed.MoveTo(dp_avspeed, 2, ActionSetting.ComeIn(0.5f));
		AvSpeedNum.MoveTo(dp_avspeednum, 2.5f, ActionSetting.ComeIn(0.5f));
		
		// The score label and number share 3.5, so they arrive together after the speed rows.
		Score.MoveTo(dp_score, 3.5f, ActionSetting.ComeIn(0.5f));
		ScoreNum.MoveTo(dp_scorenum, 3.5f, ActionSetting.ComeIn(0.5f));
	}
	
	public void ShowTopSpeedResult(int speed, int avspeed)
	{
		DisposeResults();
		
		TopSpeedNumTxt.text = speed.ToString() + " KM/H";
		AvSpeedNumTxt.text = avspeed.ToString() + " KM/H";
		
		// Top speed mode leaves the score out, and its first label uses the MoveTo overload
		// without a number argument.
		TopSpeed.MoveTo(dp_topspeed, ActionSetting.ComeIn(0.5f));
		TopSpeedNum.MoveTo(dp_topspeednum, 0.5f, ActionSetting.ComeIn(0.5f));
		
		AvSpeed.MoveTo(dp_avspeed, 1, ActionSetting.ComeIn(0.5f));
		AvSpeedNum.MoveTo(dp_avspeednum, 1.5f, ActionSetting.ComeIn(0.5f));
	}
}
