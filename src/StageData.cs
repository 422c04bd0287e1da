using System.Collections.Generic;

/// <summary>
/// Each stage's gimmick weights (an index below 64 is a barrier of LineManager's list, 64 the
/// missile) and the score that raises it.
/// </summary>
public static class StageData
{
	public const int Missile = 64;

	private static readonly int[][]	gimmickTable = {
		new[] { 0, 1, 1, 1 },
		new[] { 0, 2, 1, 1, 2, 1 },
		new[] { 0, 1, 1, 1, 2, 1, Missile, 1 },
	};
	private static readonly int[]	nextScoreTable = { 30, 60, int.MaxValue };

	public static int StageMax { get { return gimmickTable.Length; } }
	public static List<int> GimmickProbList { get; private set; }
	public static int NextScore { get; private set; }

	/// <summary>
	/// Stages count from 1; each row holds pairs of gimmick index and weight.
	/// </summary>
	public static void StageSet( int stage )
	{
		int[] row = gimmickTable[stage - 1];
		GimmickProbList = new List<int>();
		for( int i = 0; i < row.Length; i += 2 ) {
			while( GimmickProbList.Count <= row[i] ) {
				GimmickProbList.Add( 0 );
			}
			GimmickProbList[row[i]] = row[i + 1];
		}
		NextScore = nextScoreTable[stage - 1];
	}
}
