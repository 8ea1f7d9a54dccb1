/*
 * Spawns the yard and par tables at the world origin when no copy exists yet, and in
 * member-introduction mode strips the scene down by deactivating GUI branches and several named
 * scene objects.
 */
using UnityEngine;

/// <summary>
/// コース管理
/// </summary>
public class CourseManager : MonoBehaviour
{
    // フィールド 

    [SerializeField]
    private GameObject yardTablePrefab;

    [SerializeField]
    private GameObject parTablePrefab;

    // メソッド

	// Use this for initialization
	void Awake ()
    {
        // ヤード表はプルプルしないようにstaticで作成する
        GameObject yardTable = GameObject.Find("YardTable(Clone)");
        // GameObject.Find looks for the name Unity gives an instantiated clone, so a copy already
        // in the scene stops a second one from being made.
        if (yardTable == null)
        {
            Instantiate(yardTablePrefab, Vector3.zero, Quaternion.identity);
        }

        // パー表
        GameObject parTable = GameObject.Find("ParTable(Clone)");
        if (parTable == null)
        {
            Instantiate(parTablePrefab, Vector3.zero, Quaternion.identity);
        }

        //==========メンバー紹介
        if( Singleton<Game>.Instance.MemberIntroduction )
        {
            // Hides every direct child of GameGUI except Main and FpsMeasure.
            foreach( Transform t in GameObject.Find("GameGUI").transform )
            {
                if( t.name != "Main" && t.name != "FpsMeasure" )
                {
                    t.gameObject.SetActive(false);
                }
            }

            //==========Main

            Singleton<InGameGUIManager>.Instance.SetVisibleMainGUI(true);

            // GameObject.Find only returns active objects, so this lookup relies on Main being
            // active after the call above.
            GameObject main = GameObject.Find("Main");

            GameObject tmp = null;

            foreach( Transform t in main.transform )
            {
                if( t.name != "Idle" )
                {
                    t.gameObject.SetActive(false);
                }
                else
                {
                    tmp = t.gameObject;
                }
            }

            // Main must have a child named Idle; Idle itself stays active while all of its direct
            // children are switched off.
            foreach( Transform t in tmp.transform )
            {
                t.gameObject.SetActive(false);
            }

            // Each of these names must resolve to an active object, because Find returns null
            // otherwise and SetActive would then throw.
            GameObject.Find("DependencyProc").SetActive(false);
            GameObject.Find("PutterGridStuff").SetActive(false);
            GameObject.Find("WindManager").SetActive(false);
            GameObject.Find("BG").SetActive(false);
            GameObject.Find("MonitorCameraManager").SetActive(false);
            GameObject.Find("PutterIgaiGridStuff").SetActive(false);
        }
	}

	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
