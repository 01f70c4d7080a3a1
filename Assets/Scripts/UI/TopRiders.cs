/*
 * Fills the Top Riders panel with the best score, top speed, average speed, coin count and rank
 * read from FingerRiderMenu. ShowStatistics first calls DisMiss, which puts each label 500 units
 * left of MinX and each number 500 units right of MaxX. It then animates both back into rows
 * spaced Distance apart below MaxY, so every call replays the entrance.
 */
using UnityEngine;

/// <summary>
/// User Interface class that handles the Tap Riders panle in menu
/// </summary>
public class TopRiders : MonoBehaviour {

	static TopRiders refrence;
	public static TopRiders main
	{
		get{ return refrence; }
	}

	public float MinX;
	public float MaxX;
	public float MaxY;
	public float Distance;

	public GOAnimator BestScore;
	public GOAnimator TopSpeed;
	public GOAnimator AverageSpeed;
	public GOAnimator CoinCount;
	public GOAnimator Rank;
	
	public GOAnimator BestScoreNum;
	public GOAnimator TopSpeedNum;
	public GOAnimator AverageSpeedNum;
	public GOAnimator CoinCountNum;
	public GOAnimator RankNum;

	public TextMesh BestScoreTxt;
	public TextMesh TopSpeedTxt;
	public TextMesh AverageSpeedTxt;
	public TextMesh CoinCountTxt;
	public TextMesh RankTxt;
	public TextMesh RankShadowTxt;

	void Awake()
	{
		refrence = this;
	}

	/// <summary>
	/// Row k sits at y = MaxY - Distance * k. Rows 0 to 3 hold the stats, row 5 holds the rank
	/// label and row 6 holds the rank title.
	/// </summary>
	void DisMiss()
	{

		BestScore.transform.localPosition = new Vector3(MinX - 500,MaxY - Distance * 0,0);
		TopSpeed.transform.localPosition = new Vector3(MinX - 500,MaxY - Distance * 1,0);
		AverageSpeed.transform.localPosition = new Vector3(MinX - 500,MaxY - Distance * 2,0);
		CoinCount.transform.localPosition = new Vector3(MinX - 500,MaxY - Distance * 3,0);
		Rank.transform.localPosition = new Vector3(MinX - 500,MaxY - Distance * 5,0);

		BestScoreNum.transform.localPosition = new Vector3(MaxX + 500,MaxY - Distance * 0,0);
		TopSpeedNum.transform.localPosition = new Vector3(MaxX + 500,MaxY - Distance * 1,0);
		AverageSpeedNum.transform.localPosition = new Vector3(MaxX + 500,MaxY - Distance * 2,0);
		CoinCountNum.transform.localPosition = new Vector3(MaxX + 500,MaxY - Distance * 3,0);
		RankNum.transform.localPosition = new Vector3(MaxX + 500,MaxY - Distance * 6,0);
	}


	/// <summary>
	/// The float argument rises by 0.5 per row, and each label and its number use the same value.
	/// </summary>
	public void ShowStatistics()
	{
		DisMiss();
		BestScore.MoveTo(new Vector3(MinX,MaxY - Distance * 0,0),0.5f,ActionSetting.ComeIn(0.5f));
		TopSpeed.MoveTo(new Vector3(MinX,MaxY - Distance *	1,0),1,ActionSetting.ComeIn(0.5f));
		AverageSpeed.MoveTo(new Vector3(MinX,MaxY - Distance *2,0),1.5f,ActionSetting.ComeIn(0.5f));
		CoinCount.MoveTo(new Vector3(MinX,MaxY - Distance* 3,0),2.0f,ActionSetting.ComeIn(0.5f));
		Rank.MoveTo(new Vector3(MinX,MaxY - Distance * 5,0),2.5f,ActionSetting.ComeIn(0.5f));

		BestScoreNum.MoveTo(new Vector3(MaxX,MaxY - Distance * 0,0),0.5f,ActionSetting.ComeIn(0.5f));
		TopSpeedNum.MoveTo(new Vector3(MaxX ,MaxY - Distance * 1,0),1,ActionSetting.ComeIn(0.5f));
		AverageSpeedNum.MoveTo(new Vector3(MaxX,MaxY - Distance *2,0),1.5f,ActionSetting.ComeIn(0.5f));
		CoinCountNum.MoveTo(new Vector3(MaxX,MaxY - Distance* 3,0),2.0f,ActionSetting.ComeIn(0.5f));
		RankNum.MoveTo(new Vector3(MaxX,MaxY - Distance * 6,0),2.5f,ActionSetting.ComeIn(0.5f));

		BestScoreTxt.text = FingerRiderMenu.main.Score.ToString();
		TopSpeedTxt.text = FingerRiderMenu.main.TopSpeed.ToString() + " km/h";
		AverageSpeedTxt.text = FingerRiderMenu.main.AvSpeed.ToString() + " km/h";
		CoinCountTxt.text = FingerRiderMenu.main.CoinCount.ToString();
		// The shadow text gets the same string as the rank text.
		RankTxt.text = RankShadowTxt.text = RankTitle;
	}

	/// <summary>
	/// Returns the title at the first index whose threshold is at least the average speed. For
	/// example, 120 fails 10 and 100 but passes 150 at index 2. An average of 0 matches 10 and
	/// gives index 0.
	/// </summary>
	public string RankTitle
	{
		get{
			for(int i=0;i<FingerRiderMenu.RankAverageSpeed.Length;i++)
			{
				if(FingerRiderMenu.main.AvSpeed <= FingerRiderMenu.RankAverageSpeed[i])
				{
					return FingerRiderMenu.RankTitle[i];
				}
			}
			// Reached only when the average speed is above every threshold, and then falls back to
			// the first title.
			return FingerRiderMenu.RankTitle[0];
		}
	}
}
