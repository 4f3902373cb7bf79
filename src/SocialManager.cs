/*
 * Reports achievements and leaderboard scores through Unity's Social API, after Start signs in the
 * local user. Plain achievements report 100 percent. Stepped achievements report each step's id
 * with count as a percent of that step, capped at 100. The callbacks only log the success flag.
 */
using UnityEngine;
using System;

public class SocialManager : MonoBehaviour {

	private static SocialManager instance;
	public static SocialManager Instance
	{
		get { return instance; }
	}

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		Social.localUser.Authenticate(success => Debug.Log("Social sign-in: " + success));
	}

	void Report(string id, double percent)
	{
		Social.ReportProgress(id, percent, success => Debug.Log("ReportProgress " + id + " " + percent + ": " + success));
	}

	// One achievement per step ("<id>_<step>"), each reported as the progress toward its step.
	void ReportSteps(string id, int count, params int[] steps)
	{
		foreach (int step in steps) {
			// e.g. count 25 for ACH_KILL reports ACH_KILL_100 at 25, ACH_KILL_1000 at 2.5 and
			// ACH_KILL_10000 at 0.25.
			Report(id + "_" + step, Math.Min(100.0, count * 100.0 / step));
		}
	}

	public void UnlockProgressBeginningAchievement() { Report("ACH_BEGINNING", 100); }
	public void UnlockProgressNewbiegAchievement() { Report("ACH_NEWBIE", 100); }
	public void UnlockProgressWelldoneAchievement() { Report("ACH_WELLDONE", 100); }
	public void UnlockProgressPrincessAchievement() { Report("ACH_PRINCESS", 100); }
	public void UnlockProgressRichAchievement() { Report("ACH_RICH", 100); }
	public void UnlockProgressMilionAchievement() { Report("ACH_MILLION", 100); }
	public void UnlockProgressNotAfraidAchievement() { Report("ACH_NOT_AFRAID", 100); }

	public void UnlockProgressArtifactAchievements(int count) { ReportSteps("ACH_ARTIFACT", count, 10, 20); }
	public void UnlockProgressMonsterKillAchievements(int count) { ReportSteps("ACH_KILL", count, 100, 1000, 10000); }
	public void UnlockProgressAirAchievements(int count) { ReportSteps("ACH_AIR", count, 10, 30, 50); }

	// Progress of the highest artifact level toward the top level (10).
	public void UnlockProgressArtifactMasterAchievement()
	{
		object levels = GameManager.Instance.artifactLevel;
		int top = 0;
		// Reads ArtifactLevel's public fields by reflection and keeps the highest. Each field must
		// hold an int for the unboxing cast to succeed.
		foreach (var field in typeof(GameManager.ArtifactLevel).GetFields()) {
			top = Math.Max(top, (int)field.GetValue(levels));
		}
		// Ten percent per level, e.g. a top level of 7 reports 70, and 10 or more reports 100.
		Report("ACH_ARTIFACT_MASTER", Math.Min(100, top * 10));
	}

	public void PostToLeaderboardHighscore(int score, int board)
	{
		// board picks the leaderboard named LB_HIGHSCORE_ plus that number.
		Social.ReportScore(score, "LB_HIGHSCORE_" + board, success => Debug.Log("ReportScore: " + success));
	}

	// ms: the clear time in milliseconds.
	public void PostToLeaderboardCleartime(int ms)
	{
		Social.ReportScore(ms, "LB_CLEARTIME", success => Debug.Log("ReportScore: " + success));
	}

	public void ShowRanking()
	{
		Social.ShowLeaderboardUI();
	}

	public void ShowAchievementsUI()
	{
		Social.ShowAchievementsUI();
	}
}
