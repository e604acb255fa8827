using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test starts from a new engine and the level tables built as at start-up.
/// </summary>
public class GameTest
{
	public GameTest()
	{
		EngineHost.Reset();
		RaceConfig.raceMode = "career";
		RaceConfig.IntializeLevels();
	}
}
