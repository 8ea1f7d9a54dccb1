/*
 * Shows a modal network or update notice whose text, title sprite and buttons depend on an integer
 * window type. openDialog records the type and an optional caller object. It then points the child
 * canvas at the GUI camera and configures the visible buttons. The three close handlers read the
 * stored type to decide what happens after a press. Depending on the type, they notify a
 * TournamentDetailScreen or ResultGUIManager on the caller, retry an asset bundle load, request
 * the time again, or open a URL. The stored type and caller stay in place until the next
 * openDialog call.
 */
using UnityEngine;
using UnityEngine.UI;

public class NetworkErrorDialog : MonoBehaviour
{		
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{

	}

	//ダイアログの初期化(使ってない？）
	private string SetDefaultText()
	{
		string _defaultErrorText = "C#あ\n";
		return _defaultErrorText;
	}
	
	// ダイアログを開く
	public void openDialog(int windowType = 0, GameObject callObject = null)
	{
		//コールバック用オブジェクト
		m_windowType = windowType;
		m_callObject = callObject;
		
		// The dialog must have a child named "Canvas" with a Canvas component. The camera is
		// assigned only if an object named "GUICamera" with a Camera exists; otherwise the canvas
		// keeps its current camera.
		GameObject canvas_obj = base.gameObject.transform.FindChild("Canvas").gameObject;
		//カメラを設定する
		Canvas canvas = canvas_obj.gameObject.GetComponent<Canvas>();
		if(canvas)
		{
			GameObject cameraobj = null;
			Camera camera = null;
			cameraobj = GameObject.Find("GUICamera");
			if(cameraobj)
			{
				camera = cameraobj.GetComponent<Camera>();
				if(camera)
				{
					canvas.worldCamera = camera;
				}
			}
		}
		
		string titleLayerName = "window_titile_";
		// Types 0, 1, 4, 6, 9, 10 and 12 show OK only, while types 2, 3, 5, 7, 8 and 11 show
		// Yes/No. Each branch resets the camera on the buttons it shows.
		if(windowType == 0)
		{
			//通信エラー
			m_AutoTextSetter.setTextFileName("connect/server_error");
			titleLayerName += "commu_";
			okButton.SetActive(true);
			yesButton.SetActive(false);
			noButton.SetActive(false);
			tk2dButton okBtn = okButton.gameObject.GetComponent<tk2dButton>();
			if (okBtn) okBtn.ResetCamera();
		}
		else if(windowType == 1)
		{
			//大会情報に更新があったよ
			m_AutoTextSetter.setTextFileName("connect/days_update");
			titleLayerName += "updatetour_";
			okButton.SetActive(true);
			yesButton.SetActive(false);
			noButton.SetActive(false);
			tk2dButton okBtn = okButton.gameObject.GetComponent<tk2dButton>();
			if (okBtn) okBtn.ResetCamera();
		}
		else if(windowType == 2)
		{
			//大会終了に更新がきたよ
			m_AutoTextSetter.setTextFileName("connect/tour_end");
			titleLayerName += "endtour_";
			okButton.SetActive(false);
			yesButton.SetActive(true);
			noButton.SetActive(true);
			tk2dButton yesBtn = yesButton.gameObject.GetComponent<tk2dButton>();
			if (yesBtn) yesBtn.ResetCamera();
			tk2dButton noBtn = noButton.gameObject.GetComponent<tk2dButton>();
			if (noBtn) noBtn.ResetCamera();	
		}
		else if(windowType == 3)
		{
			//回数が取得出来なくなったので終わるかい？？
			m_AutoTextSetter.setTextFileName("connect/server_error");
			// Type 3 uses the same text file as type 0 but a different title and Yes/No buttons,
			// so Yes can retry and No can end.
			titleLayerName += "servererror_";
			okButton.SetActive(false);
			yesButton.SetActive(true);
			noButton.SetActive(true);
			tk2dButton yesBtn = yesButton.gameObject.GetComponent<tk2dButton>();
			if (yesBtn) yesBtn.ResetCamera();
			tk2dButton noBtn = noButton.gameObject.GetComponent<tk2dButton>();
			if (noBtn) noBtn.ResetCamera();	
		}
		else if(windowType == 4)
		{
			//通信エラー、オフライン扱い
			m_AutoTextSetter.setTextFileName("connect/commu_offline");
			titleLayerName += "commu_";
			okButton.SetActive(true);
			yesButton.SetActive(false);
			noButton.SetActive(false);
			tk2dButton okBtn = okButton.gameObject.GetComponent<tk2dButton>();
			if (okBtn) okBtn.ResetCamera();
		}
		else if(windowType == 5)
		{
			//バージョンが古い時の通知
			m_AutoTextSetter.setTextFileName("connect/commu_version");
			titleLayerName += "update_";
			okButton.SetActive(false);
			yesButton.SetActive(true);
			noButton.SetActive(true);
			tk2dButton yesBtn = yesButton.gameObject.GetComponent<tk2dButton>();
			if (yesBtn) yesBtn.ResetCamera();
			tk2dButton noBtn = noButton.gameObject.GetComponent<tk2dButton>();
			if (noBtn) noBtn.ResetCamera();	
		}
		else if(windowType == 6)
		{
			//バージョンが古い時の通知 問答無用
			m_AutoTextSetter.setTextFileName("connect/commu_version");
			titleLayerName += "update_";
			okButton.SetActive(true);
			yesButton.SetActive(false);
			noButton.SetActive(false);
			tk2dButton okBtn = okButton.gameObject.GetComponent<tk2dButton>();
			if (okBtn) okBtn.ResetCamera();
		}
		else if(windowType == 7 || windowType == 8 || windowType == 11)
		{
			//送信が失敗した確認
			m_AutoTextSetter.setTextFileName("connect/send_error");
			titleLayerName += "senderror_";
			okButton.SetActive(false);
			yesButton.SetActive(true);
			noButton.SetActive(true);
			tk2dButton yesBtn = yesButton.gameObject.GetComponent<tk2dButton>();
			if (yesBtn) yesBtn.ResetCamera();
			tk2dButton noBtn = noButton.gameObject.GetComponent<tk2dButton>();
			if (noBtn) noBtn.ResetCamera();	
		}
		else if (windowType == 9)
		{
			//大会情報が無くなった

			//大会終了に更新がきたよ
			m_AutoTextSetter.setTextFileName("connect/tour_end_finish");
			titleLayerName += "endtour_";
			okButton.SetActive(true);
			yesButton.SetActive(false);
			noButton.SetActive(false);
			tk2dButton okBtn = okButton.gameObject.GetComponent<tk2dButton>();
			if (okBtn) okBtn.ResetCamera();
		}
		else if (windowType == 10)
		{
			//メンテナンス
			m_AutoTextSetter.setTextFileName("connect/commu_maintenance");
			titleLayerName += "maintenance_";
			okButton.SetActive(true);
			yesButton.SetActive(false);
			noButton.SetActive(false);
			tk2dButton okBtn = okButton.gameObject.GetComponent<tk2dButton>();
			if (okBtn) okBtn.ResetCamera();
		}
		else if(windowType == 12)
		{
			//リトライ
			m_AutoTextSetter.setTextFileName("connect/server_error");
			titleLayerName += "commu_";
			okButton.SetActive(true);
			yesButton.SetActive(false);
			noButton.SetActive(false);
			tk2dButton okBtn = okButton.gameObject.GetComponent<tk2dButton>();
			if (okBtn) okBtn.ResetCamera();
		}

		// An unlisted type leaves the text and buttons as they were and still builds a title. For
		// example, type 7 in English gives "window_titile_senderror_en".
		SystemLanguage loadlanguage = LanguageManager.Instance.inLanguage;
		switch (loadlanguage)
		{
		case SystemLanguage.Japanese:
			titleLayerName += "jp";
			break;
			
		default:			
			titleLayerName += "en";
			break;
		}
		m_SpriteTitle.SetSprite(titleLayerName);
		this.gameObject.SetActive(true);
	}

	// ダイアログを閉じる
	private void closeDialog()
	{	
		//アップデートのボタンだったらアンドロイドマーケットを開く
		if(m_windowType == 6)
		{
            Application.OpenURL("https://play.google.com/store/apps/details?id=jp.example.golf2");
            return;
		}
		
		this.gameObject.SetActive(false);
		
		// Only type 1 acts on the caller, and only when the caller has a TournamentDetailScreen
		// component.
		if(m_callObject)
		{
			TournamentDetailScreen callFunc = m_callObject.GetComponent<TournamentDetailScreen>();
			if(callFunc)
			{
				if(m_windowType == 1)
				{
					callFunc.OnBackButtonPressed();
				}
			}
		}
		
		// This retry runs for type 12 even without a caller object.
		if(m_windowType == 12)
		{
			AssetBundleManager.Instance.RetryLoadAssetBundle();
		}
	}
	
	private void closeYes()
	{
		//各コールバックがついているオブジェクトに通知する
		this.gameObject.SetActive(false);
		if(m_callObject)
		{
			ResultGUIManager callFunc = m_callObject.GetComponent<ResultGUIManager>();
			if(callFunc)
			{
				if(m_windowType == 2)
				{
					//OKを押されたらスレッド終了
					callFunc.EventEndOk();
				}
				else if (m_windowType == 3)
				{
					//再度取得にチャレンジ
					Singleton<NCMBEventManager>.Instance.GetNiftyTime();
				}
				else if(m_windowType == 7)
				{
					//次の最終ホールの結果を出す
					callFunc.EventFinalEndOk();
				}
				else if(m_windowType == 8)
				{
					//最終ホールの結果送信を再度保存する
					callFunc.EventFinalEndSendOk();
				}
				else if(m_windowType == 11)
				{
					//ランキングデータの受信をやり直してこい
					callFunc.EventFinalEndRankOk();
				}
			}
		}
		
		// Type 5 opens the URL after hiding and does not depend on a caller object.
		if(m_windowType == 5)
		{
			//アンドロイドマーケットを開く
            Application.OpenURL("https://play.google.com/store/apps/details?id=jp.example.golf2");
		}
	}
	
	private void closeNo()
	{		
		this.gameObject.SetActive(false);
		if(m_callObject)
		{
			ResultGUIManager callFunc = m_callObject.GetComponent<ResultGUIManager>();
			if(callFunc)
			{
				// Types 2 and 3 both end through EventEndCancel. Types 7, 8 and 11 each call their
				// own cancel event.
				if(m_windowType == 2)
				{
					callFunc.EventEndCancel();
				}
				else if (m_windowType == 3)
				{
					//カウント取れないから終わるわ
					callFunc.EventEndCancel();
				}
				else if(m_windowType == 7)
				{
					//送信とブログ画像保存をせずに最後のホール画面へ
					callFunc.EventFinalEndCancel();
				}
				else if(m_windowType == 8)
				{
					//最終ホールの結果送信をしない（カウントを戻さない）
					callFunc.EventFinalEndSendCancel();
				}
				else if(m_windowType == 11)
				{
					//ランキングデータの受信はせずに送信までやる
					callFunc.EventFinalEndRankCancel();
				}
			}
		}
	}

	//ダイアログの情報
	public tk2dSprite m_SpriteTitle = null;
	public Text m_MessageText = null;
	public AutoTextSetter m_AutoTextSetter = null;

	public GameObject okButton;
	public GameObject yesButton;
	public GameObject noButton;
	//応答用該当クラスとメソッドを指定する
	private int m_windowType;
	private GameObject m_callObject;
}
