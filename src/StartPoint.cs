/*
 * Registers a start point with the stage flow at scene start: a scene object named null_chip in
 * tournament near-pin games, otherwise this object's own transform.
 */
using UnityEngine;

public class StartPoint : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        // 開始地点として登録する
        if( Singleton<StageFlowBase>.Instance != null ) 
        {
            if( Singleton<Game>.Instance.GameMode == GameModes.Tournament && 
                Singleton<Game>.Instance.TournamentInfo.gameKind == Golf2Define.GameKind.NearPin )
            {
                GameObject obj = GameObject.Find( "null_chip" );
		        if( obj )
				{
					Singleton<StageFlowBase>.Instance.RegisterStartPoint( obj.transform );
					return;
				}
            }
			// Also reached when null_chip is absent.
			Singleton<StageFlowBase>.Instance.RegisterStartPoint( transform );
        }
	}
}
