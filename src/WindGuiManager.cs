/*
 * Drives the wind indicator: a 3D arrow whose texture scrolls every frame, a wind speed number and
 * a unit label. Awake caches the arrow's material and starting X angle; Update slides the
 * texture's V offset; SetWindSpeedLevel writes the number and picks yd/s or m/s;
 * SetCameraTransform turns the arrow to show the wind relative to the camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class WindGuiManager : Singleton<WindGuiManager>
{
    /// <summary>
    /// 風速の数値の表示先
    /// </summary>
    public Text numberText;

    [Tooltip("風力の単位")]
    [SerializeField]
    Text unit;

    /// <summary>
    /// 風Iconルート
    /// </summary>
    [SerializeField]
    GameObject windDirectionIcon3d;

    /// <summary>
    /// Material of the child wind_00, read in Awake; Update relies on it being set first.
    /// </summary>
    Material material;

    /// <summary>
    /// Starting world X angle of the arrow, reused as the fixed tilt in SetCameraTransform.
    /// </summary>
    float defaultWindDirectionIcon3dEulerX;

    /// <summary>
    /// TextureCoordVのスクロール速度
    /// </summary>
    [SerializeField]
    float textureCoordVScrollSpeedCoefficient;

    /// <summary>
    /// TextureCoordV
    /// </summary>
    float textureCoordV = 0f;

    void Awake()
    {
        material = windDirectionIcon3d.transform.FindChild("wind_00").GetComponent<MeshRenderer>().material;
        // ローカルxを設定
        defaultWindDirectionIcon3dEulerX = windDirectionIcon3d.transform.eulerAngles.x;
    }

    void Update()
    {
        // The offset is applied before being advanced, so each frame shows the value from the end
        // of the previous one; V keeps decreasing by deltaTime times the coefficient.
        material.SetTextureOffset("_MainTex", new Vector2(0f, textureCoordV));

        // TextureCoordVをスクロール
        textureCoordV -= Time.deltaTime * textureCoordVScrollSpeedCoefficient;
    }

    /// <summary>
    /// 風速のランク(1～6）をセットする。
    /// </summary>
    /// <param name="windSpeedLevel">Wind speed level.</param>
    public void SetWindSpeedLevel(int windSpeedLevel)
    {

        // In the tutorial the passed level is replaced by the stage tutorial's windSpeed.
        if (Singleton<Game>.Instance.GameMode == GameModes.Tutorial)
        {
            windSpeedLevel = Singleton<TutorialDirectionManager>.Instance.GetStageTutorialManager().windSpeed;
        }

        // In the editor the unit follows the system language; on device an Android plugin returns
        // a language type, where 1 selects yd/s.
        if (Application.isEditor)
        {
            if (Application.systemLanguage == SystemLanguage.English)
            {
                unit.text = "yd/s";
            }
            else
            {
                unit.text = "m/s";
            }
        }
        else
        {
            AndroidJavaObject objPlugin = new AndroidJavaObject("jp.pascal.language.CheckLanguage");
            if (objPlugin != null)
            {

                int languageType = objPlugin.Call<int>("GetLanguage");

                if (languageType == 1)
                {
                    unit.text = "yd/s";
                }
                else
                {
                    unit.text = "m/s";
                }
            }
            else
            {
                if (Application.systemLanguage == SystemLanguage.English)
                {
                    unit.text = "yd/s";
                }
                else
                {
                    unit.text = "m/s";
                }
            }
        }

        // 文字だけ変更
        numberText.text = windSpeedLevel.ToString();
    }

    /// <summary>
    /// 左向きを0°としたカメラのLocalEulerAngles.yに合わせて矢印を回転させる。
    /// UIのRectTransformでSetEulerAnglesをするとおかしなことになってしまい、
    /// 試行錯誤の上、LocalRotationで計算した。
    /// </summary>
    /// <param name="cameraTransform">Camera transform.</param>
    public void SetCameraTransform(WindManager windManager, Transform cameraTransform)
    {
        // ワールド基準の風向
        Vector3 worldWindDirection = windManager.WindDirection;

        // カメラ基準
        Vector3 localWindDirection = cameraTransform.InverseTransformDirection(worldWindDirection);
        // Dropping y and normalizing keeps only the wind's heading in the camera's horizontal
        // plane.
        localWindDirection.y = 0;
        localWindDirection.Normalize();

        // Tilt by the saved X angle, then yaw by the direction's angle plus 180 degrees.
        windDirectionIcon3d.transform.rotation = Quaternion.Euler(defaultWindDirectionIcon3dEulerX, 0, 0) * Quaternion.Euler(0, Utility.DirectionToDegreeZX(localWindDirection) + 180, 0);
    }

}
