/*
 * Delays a SetActive call until the fade finishes. StartFadeGameObject packs the object and its
 * target state into a struct, because the string form of StartCoroutine passes a single argument.
 * The coroutine waits until fadeflag becomes true, then waits while fadeOutFlag stays true, and
 * only then applies the change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//フェイドが終わって待つクラス
public class FadeWaitChange : Singleton<FadeWaitChange>
{
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    //フェイドが終わるまで待ってからActiveを変更する
    IEnumerator FadeGameObject_Coroutine(GameVariable VariableObject)
    {
        //フェイドフラグがFalseの場合待ち続ける
        yield return new WaitWhile(() => !Singleton<Fade>.Instance.fadeflag);

        //フェイドアウトフラグがtrueの場合待ち続ける
        yield return new WaitWhile(() => Singleton<Fade>.Instance.fadeOutFlag);

        // Applied only after both waits, so the object changes state once the fade out is over.
        FadeGameObject_Move(VariableObject.Object, VariableObject.active);
    }

    //オブジェクトのActiveを変更する
    void FadeGameObject_Move(GameObject Object, bool active)
    {
        //指定オブジェクトのActiveを変更する
        Object.SetActive(active);
    }

    //Objectに対象のオブジェクト、activeに変更後の状態を指定する
    public void StartFadeGameObject(GameObject Object, bool active)
    {
        // A new struct is made for each call, so several pending changes can wait at once without
        // sharing values.
        GameVariable _variable = new GameVariable();
        _variable.Object = Object;
        _variable.active = active;

        //コウルチーン開始
        StartCoroutine("FadeGameObject_Coroutine", _variable);
    }

    //コルーチンに渡す引数
    struct GameVariable
    {
        /// <summary>
        /// The object whose active state changes when the wait ends.
        /// </summary>
        public GameObject Object;
        public bool active;
    };
}
