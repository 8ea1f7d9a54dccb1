/*
 * Fades a full-screen sprite in by tweening its material alpha from 0 to 1 with iTween, writing
 * each step through UpdateFade. When the tween completes, CompleteFadeOut stops the object's
 * tweens and sends the configured message, with the optional argument, to targetObject.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 全面にスプライトを置いてフェードイン・フェードアウトをする 
/// </summary>
public class SpriteFader : MonoBehaviour
{
    // フィールド 

    // フェードする時間指定
    [SerializeField]
    private float fadeSeconds;

    [SerializeField]
    private Material fadableMaterial;   // フェード可能なマテリアル（カラーアルファを変更できるもの）

    [SerializeField]
    private bool isFadeIn;      // フェードインだったら true

    //　フェード終了時に送るメッセージ先 

    [SerializeField]
    private GameObject targetObject;
    
    [SerializeField]
    private string methodName;

    public UnityEngine.Object argument;

    // メソッド 

	/// <summary>
    /// 初期化
	/// </summary>
    void Start()
    {
    }

	/// <summary>
    /// フェードインする
	/// </summary>
    public void FadeIn()
    {
        FadeIn(fadeSeconds );
    }

    public void FadeIn(float seconds)
    {
        MeshRenderer renderer = this.gameObject.GetComponent<MeshRenderer>();

        // Swaps in the fadable material and zeroes its alpha before the tween starts, so the
        // sprite begins fully transparent.
        renderer.material = fadableMaterial;

        Color color = renderer.material.color;
        color.a = 0f;
        renderer.material.color = color;

        Hashtable ht = new Hashtable(); //少数のArrayが扱える
        ht.Add("from", 0f);
        ht.Add("to", 1f);
        ht.Add("time", seconds); //時間
        ht.Add("ignoretimescale", false); // TimeScaleを無視するかどうか
        ht.Add("oncompletetarget", this.gameObject); //コールバックの呼び出し先を指定
        ht.Add("onupdate", "UpdateFade"); //任意の値を変動させるための関数の指定
        ht.Add("oncomplete", "CompleteFadeOut"); //アニメーションが終了した時に呼び出される関数を指定
        // Despite its name, CompleteFadeOut is the completion callback for this fade-in; because
        // ignoretimescale is false, the fade pauses while Time.timeScale is 0.
        iTween.ValueTo(this.gameObject, ht);
    }

    // フェードの状態更新
    private void UpdateFade(float alpha)
    {
        MeshRenderer renderer = this.gameObject.GetComponent<MeshRenderer>();
        Color color = renderer.material.color;
        color.a = alpha;
        renderer.material.color = color;
    }

    // フェードアウト終了
    private void CompleteFadeOut()
    {
        int nullErrCount = 0;
        iTween.Stop(this.gameObject); //一応完了したituenを止める
        // A null target or method name skips the message, and the next check also skips an empty
        // name.
        if (targetObject == null || methodName == null)
        {
            return;
        }

        if (!string.IsNullOrEmpty(methodName))
        {
            // SendMessage with default options logs an error if no component on targetObject has a
            // method with this name.
            if (argument != null)
            {
                targetObject.SendMessage(methodName, argument);
            }
            else
            {
                targetObject.SendMessage(methodName);
            }
        }
    }

    private void FadeOut(float seconds)
    {
        // Fades the object's own alpha to 0 with no completion callback, so no message is sent
        // when it ends.
        iTween.FadeTo(this.gameObject, iTween.Hash("alpha", 0f, "time", seconds));
    }

	/// <summary>
	/// 更新処理
	/// </summary>
	void Update () {
	
	}
}
