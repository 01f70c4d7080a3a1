// Plain stand-in for the Google Play Services plug-in (sign-in and leaderboards): Connect signs in at once,
// each board keeps its best score here and ShowLeaderboards prints them.
using System.Collections.Generic;
using UnityEngine;

public class PlayServicesAgent
{
	static PlayServicesAgent _instance = new PlayServicesAgent();
	public static PlayServicesAgent instance { get { return _instance; } }

	public Dictionary<string, int> Boards = new Dictionary<string, int>();
	bool connected;

	public bool isConnected()
	{
		return connected;
	}

	public void Connect()
	{
		connected = true;
		Debug.Log("PlayServices: connected");
	}

	public void SubmitScore(string board, int score)
	{
		int best;
		if (!Boards.TryGetValue(board, out best) || score > best) Boards[board] = score;
	}

	public void ShowLeaderboards()
	{
		foreach (var b in Boards) Debug.Log("Leaderboard " + b.Key + ": " + b.Value);
	}
}
