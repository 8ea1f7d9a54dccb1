/*
 * Starts tournament mode directly for testing: Start looks up one HoleInfo per configured hole
 * index in the chosen course of the assigned YardTable, then hands that round list with a fixed
 * player name to Game.
 */
using UnityEngine;

public class Test_TournamentEntryPoint : MonoBehaviour {

    [SerializeField]
    private int courseIndex;
    [SerializeField]
    private int[] round_holeIndices;
    [SerializeField]
    private YardTable yt;

	// Use this for initialization
	void Start () {

        HoleInfo[] rounds = new HoleInfo[round_holeIndices.Length];

        for(int r=0; r<rounds.Length; ++r) {
            rounds[r] = yt.GetCourseInfos(courseIndex)[round_holeIndices[r]];
        }
        Singleton<Game>.Instance.InitializeTournamentMode(rounds,"TestPlayer");
    }
	
	void Update () {
	
	}
	
}
