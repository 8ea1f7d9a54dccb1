using UnityEngine;

public class ExpGauge : MonoBehaviour {

    [SerializeField]
    private UnityNumberCounter   exp;

    private float maxScale = 1.0f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Bar width is exp divided by 100 times the full width, capped at the full width. For
        // example, 45 gives 0.45.
        float scaleX = maxScale;
        scaleX = scaleX * (exp.GetNumberInt() / 100.0f);

        if (maxScale <= scaleX)
        {
            scaleX = maxScale;
        }
        gameObject.transform.SetLocalScaleX(scaleX);
	}

    public void UpdateOne()
    {
        // Captures the world-space X scale as the full width; this is later applied as a local
        // scale.
        maxScale = gameObject.transform.lossyScale.x;
        Update();
    }
}
