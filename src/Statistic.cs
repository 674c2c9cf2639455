/*
 * Holds lifetime and last-game player statistics. They are loaded from PlayerPrefs in Awake,
 * written back in Commit and cleared in Reset, all through the same literal key strings. Callers
 * update the public counters during play and set jumpStartTime when a game starts, then call
 * Commit once per finished game. Commit derives averages, max jumps and play time from these
 * values. Score and distance totals are not stored; Awake rebuilds them as average × games played.
 */
using UnityEngine;

public class Statistic : MonoBehaviour
{
	// Main insights
	public int totalGamesPlayed;
	public int highScore;
	public int lastScore;
	/// <summary>
	/// Running total of scores, kept only in memory and rebuilt from the stored average.
	/// </summary>
	private  int allScore;
	public int averageScore;
	public int highscoreDistance;
	public int highscoreCoinsInGame;
	public int lastDistance;
	/// <summary>
	/// Running total of distances, rebuilt the same way as allScore.
	/// </summary>
	private int allDistance;
	public int averageDistance;

	// Playing time stuff	
	public float jumpStartTime;
	public int totalPlayTime;
	public int longestPlayTime;
	public int lastPlayTime;

	// Croc stuff
	public int killedCrocs;
	public int eatenBySmallCroc;
	
	// Jumps
	public int totalJumps;
	public int maxJumps;
	public int lastGameJumps;
	public int averageJumps;

	//Items used
	public int flowerJumps;
	public int trampolineJumps;
	public int propellerhatFlights;
	public int springShoesJumps;
	public int rocketFlights;
	
	// Special finisher achivement
	public int missedPlatform;


	// ------------------------------------------------------------------------
	private void Awake()
	{
		// GetInt without a default returns 0 for a missing key, so a fresh install starts every
		// stat at zero.
		totalGamesPlayed   =	PlayerPrefs.GetInt("Total games played");
		highScore		   =	PlayerPrefs.GetInt("High Score");
		lastScore		   =	PlayerPrefs.GetInt("Last Score");
		averageScore	   =	PlayerPrefs.GetInt("Average Score");
		// The rebuilt total loses the integer-division remainder: 3 games averaging 133 give 399,
		// though the real total could be up to 401.
		allScore		   = averageScore * totalGamesPlayed;
		highscoreCoinsInGame = PlayerPrefs.GetInt("Highscore Coins in games");
		highscoreDistance  = PlayerPrefs.GetInt("Highscore Distance");
		lastDistance 	   = PlayerPrefs.GetInt("Last Distance");
		averageDistance    = PlayerPrefs.GetInt("Average Distance");
		allDistance		   = averageDistance * totalGamesPlayed;

		totalPlayTime	   = PlayerPrefs.GetInt("Total play time");
		longestPlayTime   = PlayerPrefs.GetInt("Longest play time");
		lastPlayTime	   = PlayerPrefs.GetInt("Last play time");

		killedCrocs		  = PlayerPrefs.GetInt("Killed crocs");
		eatenBySmallCroc  = PlayerPrefs.GetInt("Eaten by croc");
		
		totalJumps 		  = PlayerPrefs.GetInt("Total jumps");
		maxJumps		    = PlayerPrefs.GetInt("Max jumps");
		lastGameJumps	  = PlayerPrefs.GetInt("Last game jumps");
		averageJumps	  = PlayerPrefs.GetInt("Average jumps");

		flowerJumps 	  = PlayerPrefs.GetInt("Flower jumps");
		trampolineJumps   = PlayerPrefs.GetInt("Trampoline jumps");
		propellerhatFlights = PlayerPrefs.GetInt("Propellerhat flights");
		springShoesJumps  = PlayerPrefs.GetInt("Spring shoes jumps");
		rocketFlights 	  = PlayerPrefs.GetInt("Rocket flights");

		missedPlatform	= PlayerPrefs.GetInt("Missed platform");
	}

	// ------------------------------------------------------------------------
	public void Commit()
	{
		PlayerPrefs.SetInt("Total games played", totalGamesPlayed);

		// High score, coin and distance records are saved as callers set them; Commit does not
		// compare them with the last game.
		PlayerPrefs.SetInt("High Score", highScore);
		PlayerPrefs.SetInt("Last Score", lastScore);
		// Commit divides by totalGamesPlayed, so the caller must already count this game. For
		// example, 399 + 120 = 519 over 4 games gives an average of 129.
		allScore             += lastScore;
		averageScore		= totalGamesPlayed > 0 ? allScore / totalGamesPlayed : 0;
		PlayerPrefs.SetInt("Average Score", averageScore);

		PlayerPrefs.SetInt("Highscore Coins in games", highscoreCoinsInGame);
		PlayerPrefs.SetInt("Highscore Distance", highscoreDistance);
		PlayerPrefs.SetInt("Last Distance", lastDistance);
		allDistance += lastDistance;
		averageDistance		= totalGamesPlayed > 0 ? allDistance / totalGamesPlayed : 0;
		PlayerPrefs.SetInt("Average Distance", averageDistance);

		// Whole seconds since jumpStartTime, truncated; realtimeSinceStartup is not affected by
		// the game's time scale.
		lastPlayTime 	  = (int)(Time.realtimeSinceStartup - jumpStartTime);
		totalPlayTime		+= lastPlayTime;
		if (lastPlayTime > longestPlayTime)
		{
			longestPlayTime = lastPlayTime;
		}

		PlayerPrefs.SetInt("Total play time", totalPlayTime);
		PlayerPrefs.SetInt("Longest play time", longestPlayTime);
		PlayerPrefs.SetInt("Last play time", lastPlayTime);

		PlayerPrefs.SetInt("Killed crocs", killedCrocs);
		PlayerPrefs.SetInt("Eaten by croc", eatenBySmallCroc);

		// Unlike the score records, the max jumps record is updated here from the last game.
		if (lastGameJumps > maxJumps) {
			maxJumps = lastGameJumps;
		}
		// This average comes from the stored totalJumps, so it does not drift like the rebuilt
		// score and distance totals.
		averageJumps		= totalGamesPlayed > 0 ? totalJumps / totalGamesPlayed : 0;

		PlayerPrefs.SetInt("Total jumps", totalJumps);
		PlayerPrefs.SetInt("Max jumps", maxJumps);
		PlayerPrefs.SetInt("Last game jumps", lastGameJumps);
		PlayerPrefs.SetInt("Average jumps", averageJumps);

		PlayerPrefs.SetInt("Flower jumps", flowerJumps);
		PlayerPrefs.SetInt("Trampoline jumps", trampolineJumps);
		PlayerPrefs.SetInt("Propellerhat flights", propellerhatFlights);
		PlayerPrefs.SetInt("Spring shoes jumps", springShoesJumps);
		PlayerPrefs.SetInt("Rocket flights", rocketFlights);
		PlayerPrefs.SetInt("Missed platform", missedPlatform);

		// Save writes the changes to disk so the stats survive a crash or forced quit.
		PlayerPrefs.Save();
	}

	// ------------------------------------------------------------------------
	public void Reset()
	{
		// Each term recorded and used in the session can only be deleted by its own key
		totalGamesPlayed   =	0;
		// The in-memory values are zeroed too, because Awake is not run again to reload them.
		highScore		   =	0;
		lastScore		   =	0;
		averageScore	   =	0;
		allScore		   	=	0;
		highscoreCoinsInGame = 0;
		highscoreDistance  = 0;
		lastDistance 	   = 	0;
		averageDistance    = 	0;
		allDistance		   = 	0;

		// jumpStartTime is cleared but has no stored key; it is memory-only.
		jumpStartTime	   = 	0;
		totalPlayTime	   = 	0;
		longestPlayTime   = 	0;
		lastPlayTime	   = 	0;

		killedCrocs		  = 	0;
		eatenBySmallCroc  = 	0;
		
		totalJumps 		  = 	0;
		maxJumps		    = 	0;
		lastGameJumps	  = 	0;
		averageJumps	  = 	0;
		
		flowerJumps 	  = 	0;
		trampolineJumps   = 	0;
		propellerhatFlights = 	0;
		springShoesJumps  = 	0;
		rocketFlights 	  = 	0;

		missedPlatform	  =		0;

		// Each key is deleted so a later Awake reads 0 for it; a key left out here would keep its
		// old value.
		PlayerPrefs.DeleteKey("Total games played");

		PlayerPrefs.DeleteKey("High Score");
		PlayerPrefs.DeleteKey("Last Score");
		PlayerPrefs.DeleteKey("Average Score");

		PlayerPrefs.DeleteKey("Highscore Coins in games");
		PlayerPrefs.DeleteKey("Highscore Distance");
		PlayerPrefs.DeleteKey("Last Distance");
		PlayerPrefs.DeleteKey("Average Distance");

		PlayerPrefs.DeleteKey("Total play time");
		PlayerPrefs.DeleteKey("Longest play time");
		PlayerPrefs.DeleteKey("Last play time");

		PlayerPrefs.DeleteKey("Killed crocs");
		PlayerPrefs.DeleteKey("Eaten by croc");

		PlayerPrefs.DeleteKey("Total jumps");
		PlayerPrefs.DeleteKey("Max jumps");
		PlayerPrefs.DeleteKey("Last game jumps");
		PlayerPrefs.DeleteKey("Average jumps");

		PlayerPrefs.DeleteKey("Flower jumps");
		PlayerPrefs.DeleteKey("Trampoline jumps");
		PlayerPrefs.DeleteKey("Propellerhat flights");
		PlayerPrefs.DeleteKey("Spring shoes jumps");
		PlayerPrefs.DeleteKey("Rocket flights");
		PlayerPrefs.DeleteKey("Missed platform");

		PlayerPrefs.Save();
	}
}
