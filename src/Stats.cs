/*
 * Keeps the player's all-time bests in PlayerPrefs, plus per-run counters that gameplay feeds
 * during a level. Awake loads each best, or writes a zero or empty default when its key is absent.
 * It also rebuilds per-stage death counts from a separator-joined list of stage names. During the
 * run, incrementMirrorsDrawn, recordTime, setMirrorStartTime and addMirrorTime fill the run
 * counters. determineStats then compares the run against each best, persists any new best, and
 * returns one Stat per key. Start must run before determineStats, because recording the score
 * posts it through the service manager that Start looks up.
 */
using UnityEngine;
using System.Collections.Generic;

public class Stats : MonoBehaviour {

	public static readonly string HIGH_SCORE_KEY = "HighScore";
	public static readonly string MOST_STAGES_KEY = "MostStages";
	public static readonly string MOST_MIRRORS_KEY = "MostMirrors";
	public static readonly string LONGEST_TIME_KEY = "LongestTime";
	/// <summary>
	/// Also used as a suffix: a stage's death count is stored under the stage name followed by this
	/// key.
	/// </summary>
	public static readonly string STAGE_DEATHS_KEY = "StageDeaths";
	/// <summary>
	/// Holds every stage name that has a death count, joined by STAGE_NAME_SEPARATOR; stage names
	/// are expected not to contain the separator, since Awake splits on it.
	/// </summary>
	public static readonly string STAGE_NAME_LIBRARY_KEY = "StageNameLibrary";
	public static readonly char STAGE_NAME_SEPARATOR = '|';
	public static readonly string NEMESIS_STAGE_KEY = "NemesisStage";
	public static readonly string LONGEST_MIRROR_TIME_KEY = "LongestMirrorTime";
	public static readonly string LONGEST_TOTAL_MIRROR_TIME_KEY = "LongestTotalMirrorTime";

	/// <summary>
	/// All-time bests, mirrored in PlayerPrefs; each record method updates the field and its key
	/// together.
	/// </summary>
	private int highScore;
	private int mostStages;
	private int mostMirrors;
	private int longestTime;
	
	private float longestEverMirrorTime;
	private float longestTotalMirrorTime;
	
	/// <summary>
	/// Per-run values, starting at zero with the component; nothing in this class resets them.
	/// </summary>
	private int mirrorsDrawn;
	private int time;
	
	/// <summary>
	/// Longest single mirror and sum of all mirrors this run, in the same units as the times passed
	/// to setMirrorStartTime and addMirrorTime.
	/// </summary>
	private float longestMirrorTime;
	private float totalMirrorTime;
	private float mirrorStartTime;

	private GoogleServiceManager googleServiceManager;

	/// <summary>
	/// Deaths per stage name, kept in step with the per-stage PlayerPrefs keys by recordStageDeath.
	/// </summary>
	private Dictionary<string, int> stageDeaths = new Dictionary<string, int>();
	private string stageNameLibrary = string.Empty;
	
	
	private string nemesisStage = string.Empty;
	
	void Awake() {
		if (!PlayerPrefs.HasKey(HIGH_SCORE_KEY)) {
			PlayerPrefs.SetInt(HIGH_SCORE_KEY, 0);
		} else {
			highScore = PlayerPrefs.GetInt(HIGH_SCORE_KEY);
		}
		
		if (!PlayerPrefs.HasKey(MOST_STAGES_KEY)) {
			PlayerPrefs.SetInt(MOST_STAGES_KEY, 0);
		} else {
			mostStages = PlayerPrefs.GetInt(MOST_STAGES_KEY);
		}

		if (!PlayerPrefs.HasKey(MOST_MIRRORS_KEY)) {
			PlayerPrefs.SetInt(MOST_MIRRORS_KEY, 0);
		} else {
			mostMirrors = PlayerPrefs.GetInt(MOST_MIRRORS_KEY);
		}
		
		if (!PlayerPrefs.HasKey(LONGEST_TIME_KEY)) {
			PlayerPrefs.SetInt(LONGEST_TIME_KEY, 0);
		} else {
			longestTime = PlayerPrefs.GetInt(LONGEST_TIME_KEY);
		}

		if (!PlayerPrefs.HasKey(STAGE_NAME_LIBRARY_KEY)) {
			PlayerPrefs.SetString(STAGE_NAME_LIBRARY_KEY, string.Empty);
		} else {
			stageNameLibrary = PlayerPrefs.GetString(STAGE_NAME_LIBRARY_KEY);
		}
		
		// An empty library splits into one empty name, which is skipped unless a key for it
		// already exists.
		string[] stageNames = stageNameLibrary.Split(STAGE_NAME_SEPARATOR);
		foreach(string stageName in stageNames) {
			string stageDeathsKey = stageName + STAGE_DEATHS_KEY;
			if (PlayerPrefs.HasKey(stageDeathsKey)) {
				stageDeaths.Add(stageName, PlayerPrefs.GetInt(stageDeathsKey));
			}
		}

		if (!PlayerPrefs.HasKey(NEMESIS_STAGE_KEY)) {
			PlayerPrefs.SetString(NEMESIS_STAGE_KEY, string.Empty);
		} else {
			nemesisStage = PlayerPrefs.GetString(NEMESIS_STAGE_KEY);
		}
		
		if (!PlayerPrefs.HasKey(LONGEST_MIRROR_TIME_KEY)) {
			PlayerPrefs.SetFloat(LONGEST_MIRROR_TIME_KEY, 0);
		} else {
			longestEverMirrorTime = PlayerPrefs.GetFloat(LONGEST_MIRROR_TIME_KEY);
		}

		if (!PlayerPrefs.HasKey(LONGEST_TOTAL_MIRROR_TIME_KEY)) {
			PlayerPrefs.SetFloat(LONGEST_TOTAL_MIRROR_TIME_KEY, 0);
		} else {
			longestTotalMirrorTime = PlayerPrefs.GetFloat(LONGEST_TOTAL_MIRROR_TIME_KEY);
		}
	}

	void Start() {
		// Assumes an object named "Persistent Services" with a GoogleServiceManager exists; if
		// Find returns null this line throws.
		googleServiceManager = GameObject.Find("Persistent Services").GetComponent<GoogleServiceManager>();
	}
	
	/// <summary>
	/// Records this run against every best, then reports each stat as this run's value, the best
	/// after recording, and whether a new best was set. Because recording runs first, a new best
	/// equals the run value, and the stage-death count read below already includes this death.
	/// </summary>
	public Dictionary<string, Stat> determineStats(int score, int stagesCompleted, string stageName) {
		bool highScoreChanged = recordHighScore(score);
		bool mostStagesChanged = recordMostStages(stagesCompleted);
		bool mostMirrorsChanged = recordMostMirrors(mirrorsDrawn);
		bool longestTimeChanged = recordLongestTime(time);
		bool nemesisStageChanged = recordStageDeath(stageName);
		bool longestMirrorTimeChanged = recordLongestMirrorTime(longestMirrorTime);
		bool longestTotalMirrorTimeChanged = recordLongestTotalMirrorTime(totalMirrorTime);
		
		int deathsAtStage = 0;
		string deathsAtStageKey = stageName + STAGE_DEATHS_KEY;
		if (PlayerPrefs.HasKey(deathsAtStageKey)) {
			deathsAtStage = PlayerPrefs.GetInt(deathsAtStageKey);
		}
		
		Stat highScoreStat = new Stat(score, highScore, highScoreChanged);
		Stat mostStagesStat = new Stat(stagesCompleted, mostStages, mostStagesChanged);
		Stat mostMirrorsStat = new Stat(mirrorsDrawn, mostMirrors, mostMirrorsChanged);
		Stat longestTimeStat = new Stat(time, longestTime, longestTimeChanged, new TimeFormat());
		// Deaths at the current stage have no best to compare against, so this Stat gets null and
		// is never flagged as changed.
		Stat stageDeathsStat = new Stat(deathsAtStage, null, false);
		Stat nemesisStageStat = new Stat(stageName, nemesisStage, nemesisStageChanged);
		Stat longestMirrorTimeStat = new Stat(longestMirrorTime, longestEverMirrorTime, longestMirrorTimeChanged, new FloatTimeFormat());
		Stat longestTotalMirrorTimeStat = new Stat(totalMirrorTime, longestTotalMirrorTime, longestTotalMirrorTimeChanged, new FloatTimeFormat());
		
		Dictionary<string, Stat> stats = new Dictionary<string, Stat>();
		stats.Add(HIGH_SCORE_KEY, highScoreStat);
		stats.Add(MOST_STAGES_KEY, mostStagesStat);
		stats.Add(MOST_MIRRORS_KEY, mostMirrorsStat);
		stats.Add(LONGEST_TIME_KEY, longestTimeStat);
		stats.Add(STAGE_DEATHS_KEY, stageDeathsStat);
		stats.Add(NEMESIS_STAGE_KEY, nemesisStageStat);
		stats.Add(LONGEST_MIRROR_TIME_KEY, longestMirrorTimeStat);
		stats.Add(LONGEST_TOTAL_MIRROR_TIME_KEY, longestTotalMirrorTimeStat);
		return stats;
	}
	
	/// <summary>
	/// Reads PlayerPrefs rather than the field; both hold the same value once Awake and
	/// recordHighScore have run.
	/// </summary>
	public int getHighScore() {
		return PlayerPrefs.GetInt(HIGH_SCORE_KEY);
	}
	 
	public bool recordHighScore(int score) {
		// Posts every score, not just new bests; the comparison with the stored best happens
		// afterwards.
		googleServiceManager.postHighScore(score);
		
		// Strictly greater, as in the other record methods: equalling the best returns false and
		// writes nothing.
		bool newHigherScore = score > highScore;
		if (newHigherScore) {
			PlayerPrefs.SetInt(HIGH_SCORE_KEY, score);
			highScore = score;
		}
		return newHigherScore;
	}

	public int getMostStages() {
		return mostStages;
	}
	
	public bool recordMostStages(int stages) {
		bool newMostStages = stages > mostStages;
		if (newMostStages) {
			PlayerPrefs.SetInt(MOST_STAGES_KEY, stages);
			mostStages = stages;
		}
		return newMostStages;
	}

	private bool recordMostMirrors(int mirrors) {
		bool newMostMirrors = mirrors > mostMirrors;
		if (newMostMirrors) {
			PlayerPrefs.SetInt(MOST_MIRRORS_KEY, mirrors);
			mostMirrors = mirrors;
		}
		return newMostMirrors;
	}
	
	private bool recordLongestTime(int time) {
		bool newLongestTime = time > longestTime;
		if (newLongestTime) {
			PlayerPrefs.SetInt(LONGEST_TIME_KEY, time);
			longestTime = time;
		}
		return newLongestTime;
	}
	
	// Returns true if this stage has the most deaths out of all stage
	private bool recordStageDeath(string stageName) {
		// Ties count as the nemesis: the flag only clears if some stage has strictly more deaths
		// than this stage's new count. E.g. with A=3 and B=2, dying at B makes B 3; nothing
		// exceeds 3, so B becomes the nemesis. Dying at a new stage C gives 1, and A's 3 keeps the
		// flag false.
		bool newNemesisStage = true;
		int currentDeathCount = 0;
		// TryGetValue leaves the count at 0 for a stage not seen before.
		stageDeaths.TryGetValue(stageName, out currentDeathCount);
		currentDeathCount++;
		
		// This stage's old count is among the Values too, but it is one below the new count, so it
		// never clears the flag.
		foreach (int deathCount in stageDeaths.Values) {
			if (deathCount > currentDeathCount) {
				newNemesisStage = false;
				break;
			}
		}

		if (newNemesisStage) {
			PlayerPrefs.SetString(NEMESIS_STAGE_KEY, stageName);
			nemesisStage = stageName;
		}
		
		// Only new names join the library; the separator goes before every name except the first.
		if (!stageDeaths.ContainsKey(stageName)) {
			if (stageNameLibrary.Length > 0) {
				stageNameLibrary += STAGE_NAME_SEPARATOR;
			}
			stageNameLibrary += stageName;
			PlayerPrefs.SetString(STAGE_NAME_LIBRARY_KEY, stageNameLibrary);
		}
		// Remove then Add replaces the count; Add alone would throw for an existing key.
		stageDeaths.Remove(stageName);
		stageDeaths.Add(stageName, currentDeathCount);
		PlayerPrefs.SetInt(stageName + STAGE_DEATHS_KEY, currentDeathCount);
		
		return newNemesisStage;
	}
	
	private bool recordLongestMirrorTime(float longestMirrorTime) {
		bool newLongestMirrorTime = longestMirrorTime > longestEverMirrorTime;
		if (newLongestMirrorTime) {
			PlayerPrefs.SetFloat(LONGEST_MIRROR_TIME_KEY, longestMirrorTime);
			longestEverMirrorTime = longestMirrorTime;
		}
		return newLongestMirrorTime;
	}
	
	private bool recordLongestTotalMirrorTime(float totalMirrorTime) {
		bool newLongestTotalTime = totalMirrorTime > longestTotalMirrorTime;
		if (newLongestTotalTime) {
			PlayerPrefs.SetFloat(LONGEST_TOTAL_MIRROR_TIME_KEY, totalMirrorTime);
			longestTotalMirrorTime = totalMirrorTime;
		}
		return newLongestTotalTime;
	}
	
	public void incrementMirrorsDrawn() {
		mirrorsDrawn++;
	}
	
	/// <summary>
	/// Whole seconds since the level loaded, rounded down: 12.9 becomes 12.
	/// </summary>
	public void recordTime() {
		time = Mathf.FloorToInt(Time.timeSinceLevelLoad);
	}
	
	/// <summary>
	/// Uses the start from the latest setMirrorStartTime. E.g. a start of 2.5 and an end of 4.0
	/// give 1.5, which is added to the total and kept as the longest if it beats earlier mirrors.
	/// </summary>
	public void addMirrorTime(float mirrorEndTime) {
		float elapsedTime = mirrorEndTime - mirrorStartTime;
		totalMirrorTime += elapsedTime;
		if (elapsedTime > longestMirrorTime) {
			longestMirrorTime = elapsedTime;
		}
	}
	
	public void setMirrorStartTime(float time) {
		mirrorStartTime = time;
	}
}
