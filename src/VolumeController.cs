/*
 * Volume slider for either BGM or SE, chosen by volumeType, driven by a tk2dButton. Start hooks
 * both the down and auto-fire events and computes a resolution scale from the GUI camera. It then
 * draws the volume already stored in Game. A touch's x coordinate is turned into a volume from 0
 * to 1, the bar width and cursor are moved to match, and the value is written to both Game and
 * SoundManager.
 */
using UnityEngine;

public class VolumeController : MonoBehaviour
{
    //課題02.1.2　通し番号
    //課題02.1.2　バー毎にタイプを持つように修正
    public enum VolumeType
    {
        BGM,
        SE
    }

    [SerializeField] private VolumeType volumeType;

    [SerializeField] private tk2dSprite barSprite;

    [SerializeField] private GameObject cursorSprite;

    [SerializeField] private float minPosX = -200;

    [SerializeField] private float maxPosX = 200;

    [SerializeField] private float maxBarScale = 25;


    /// <summary>
    /// Ratio of target to native GUI width. The three position getters multiply by it, so it must
    /// be set in Start before any of them is read.
    /// </summary>
    private float mResolutionScale;

    private void Start()
    {
        //課題C.障害対応.Android機端末では画面下部をタッチしボタンが反応しないことがあるため、イベントタイプをDownからAutoFireに変更する

        tk2dButton button = gameObject.GetComponent<tk2dButton>();
        button.ButtonDownEvent += ButtonDownController;
        // Both events call the same conversion, so holding a touch keeps updating the volume as
        // well as the first press.
        button.ButtonAutoFireEvent += ButtonAutoFireController;
        GameObject GUI = GameObject.Find("GUICamera");
        tk2dCamera GUICamera = GUI.GetComponent<tk2dCamera>();
        // Example: target width 1280 and native 640 give 2, making the limits -400 and 400 and the
        // full bar scale 50.
        mResolutionScale = GUICamera.TargetResolution.x / GUICamera.NativeResolution.x;

        // Access target volume from Singleton. 
        if (volumeType == VolumeType.BGM)
        {
            SetVolume(Singleton<Game>.Instance.BGMVolume);
        }
        else
        {
            SetVolume(Singleton<Game>.Instance.SEVolume);
        }
    }

    //課題C.障害対応.Android機端末では画面下部をタッチしボタンが反応しないことがあるため、イベントタイプをDownからAutoFireに変更する

    public void ButtonDownController(tk2dButton source)
    {
        SetVolumeFromPosition(Game.GetTouchPosition().x);
    }

    //通し番号13　各イベントを変同させることで、スライドバーのタッチ判定を可能とする
    public void ButtonAutoFireController(tk2dButton sorce)
    {
        SetVolumeFromPosition(Game.GetTouchPosition().x);
    }

    public void SetVolume(float volume)
    {
        // The volume is used as given; only SetVolumeFromPosition clamps, so callers pass 0 to 1.
        barSprite.scale = new Vector3(MaxBarScale * volume, 1f, 1f);

        float barLocalLength = Mathf.Abs(MaxPosX - MinPosX);
        Vector3 cursorSpritePosition = cursorSprite.transform.localPosition;

        cursorSprite.transform.localPosition = new Vector3(MinPosX + barLocalLength * volume, cursorSpritePosition.y,
            cursorSpritePosition.z);


        SetTargetVolume(volume);
    }

	
    public void SetVolumeFromPosition(float posX)
    {
        // Turns a screen x into an offset from the screen center, the same frame as the cursor's
        // local x.
        posX -= Screen.width * 0.5f;

        float barLocalLength = Mathf.Abs(MaxPosX - MinPosX);
        // With the default limits at scale 1, posX 100 gives (100+200)/400 = 0.75 and a cursor at
        // -200+400*0.75 = 100; past either end, the value is clamped to 1 or 0.
        float volume = (posX + MaxPosX) / barLocalLength;

        if (posX > MaxPosX)
        {
            volume = 1.0f;
        }

        else if (posX < MinPosX)
        {
            volume = 0.0f;
        }

        var cursorSpritePosition = cursorSprite.transform.localPosition;

        barSprite.scale = new Vector3(MaxBarScale * volume, 1f, 1f);

        cursorSprite.transform.localPosition = new Vector3(MinPosX + barLocalLength * volume, cursorSpritePosition.y, cursorSpritePosition.z);

        SetTargetVolume(volume);
    }

    public void SetTargetVolume(float volume)
    {
		
        if (volumeType == VolumeType.BGM)
        {
            Singleton<Game>.Instance.BGMVolume = volume;
			#pragma warning disable 0618
            Singleton<SoundManager>.Instance.BGMVolume = volume;
			#pragma warning restore 0618
        }
        else
        {
            Singleton<Game>.Instance.SEVolume = volume;
			#pragma warning disable 0618
            Singleton<SoundManager>.Instance.SEVolume = volume;
			#pragma warning restore 0618
        }
    }

    public float MinPosX
    {
        get { return minPosX * mResolutionScale; }
    }

    public float MaxPosX
    {
        get { return maxPosX * mResolutionScale; }
    }

    public float MaxBarScale
    {
        get { return maxBarScale * mResolutionScale; }
    }
}
