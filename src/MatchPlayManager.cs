/*
 * Waits 0.3 seconds, then shows the opponent screen and starts its DeleteStage coroutine; the
 * screen is activated first because Unity cannot start a coroutine on an inactive object.
 */
using UnityEngine;
using System.Collections;

public class MatchPlayManager : MonoBehaviour {

    public MatchPlayOpponentScreen opponentScreen;

    void Start()
    {

    }

    void Update()
    {
    }

    IEnumerator OnFade()
    {
        yield return new WaitForSeconds(0.3f);
        opponentScreen.gameObject.SetActive(true);
        opponentScreen.StartCoroutine("DeleteStage");
    }
}
