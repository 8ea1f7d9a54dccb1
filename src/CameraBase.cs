using UnityEngine;


/// <summary>
/// カメラの基底クラス。
/// </summary>

public class CameraBase : MonoBehaviour {

    [SerializeField]
    private StageFlowBase.CameraTypes cameraType = StageFlowBase.CameraTypes.Unknown;
    /// <summary>
    /// This is set only in the inspector and defaults to Unknown.
    /// </summary>
    public StageFlowBase.CameraTypes CameraType {
        get { return cameraType; } 
    }


    #region UnityEngine.MonoBehaviour

    // Use this for initialization
    void Start () {
	
	}
	
    // Update is called once per frame
    void Update () {
	
	}

    #endregion


    /// <summary>
    /// 全部のカメラを非表示にするときに使う
    /// </summary>
    /// <param name="active"></param>
    public virtual void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    /// <summary>
    /// The base class reports no change. Only subclasses that track previous poses override this.
    /// </summary>
    public virtual bool PositionHasChanged()
    {
        return false;
    }

    public virtual bool RotationHasChanged()
    {
        return false;
    }

    public virtual void UpdatePreviousPosition()
    {

    }

    public virtual void UpdatePreviousRotation()
    {

    }
}
