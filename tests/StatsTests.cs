/*
 * Checks Stats' records on a fresh PlayerPrefs file, and the three value formatters.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class StatsTests : GameTest
{
	[Fact]
	public void statsKeepBestsOnlyWhenBeatenTheNemesisWithTiesWholeSecondsAndMirrorTimes ()
	{
		startGame ();
		string path = PlayerPrefs.path;
		PlayerPrefs.path = Path.GetTempFileName ();
		try {
			Stats stats = new GameObject ("Fresh Stats").AddComponent<Stats> ();
			run ("frames 90");
			stats.recordTime ();
			// Mirror spans 1 to 3.5 and 4 to 5 give a longest of 2.5 s and a total of 3.5 s; 90
			// frames record as 0:01.
			stats.setMirrorStartTime (1);
			stats.addMirrorTime (3.5f);
			stats.setMirrorStartTime (4);
			stats.addMirrorTime (5);
			Dictionary<string, Stat> first = stats.determineStats (100, 2, "A");
			Assert.True (first [Stats.HIGH_SCORE_KEY].RecordBeaten);
			Assert.True (first [Stats.NEMESIS_STAGE_KEY].RecordBeaten);
			Assert.Equal ("0:01", first [Stats.LONGEST_TIME_KEY].Current);
			Assert.Equal (2.5f.ToString ("n3") + "s", first [Stats.LONGEST_MIRROR_TIME_KEY].Current);
			Assert.Equal (3.5f.ToString ("n3") + "s", first [Stats.LONGEST_TOTAL_MIRROR_TIME_KEY].Current);

			// Again: 100 doesn't beat 100, most stages stays 2, and stage A now has 2 deaths.
			Dictionary<string, Stat> second = stats.determineStats (100, 1, "A");
			Assert.False (second [Stats.HIGH_SCORE_KEY].RecordBeaten);
			Assert.Equal ("2", second [Stats.MOST_STAGES_KEY].Record);
			Assert.Equal ("2", second [Stats.STAGE_DEATHS_KEY].Current);

			// A new Stats reads the stage names and their deaths back: B's first death is not the most.
			Stats reread = new GameObject ("Reread Stats").AddComponent<Stats> ();
			run ("frames 1");
			Assert.False (reread.determineStats (0, 0, "B") [Stats.NEMESIS_STAGE_KEY].RecordBeaten);
			Assert.True (reread.determineStats (0, 0, "B") [Stats.NEMESIS_STAGE_KEY].RecordBeaten);
		} finally {
			PlayerPrefs.path = path;
		}
	}

	[Fact]
	public void formattersShowMinutesWithPaddedSecondsThreeDecimalsAndPlainValues ()
	{
		// 125 s is 2:05 and 70 s is 1:10, seconds padded to two digits.
		Assert.Equal ("2:05", new TimeFormat ().format (125));
		Assert.Equal ("1:10", new TimeFormat ().format (70));
		Assert.Equal (61.25f.ToString ("n3") + "s", new FloatTimeFormat ().format (61.25f));
		Assert.Equal ("Low Wall", new NoFormat ().format ("Low Wall"));
	}
}
