using UnityEngine;

public class ExpGauge : MonoBehaviour {

    [SerializeField]
    private UnityNumberCounter   exp;

    private float maxScale = 1.0f;
    private bool maxScaleCaptured = false;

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
        // Captures the local X scale as the full width on the first call; this is later applied as a local
        // scale.
        if (!maxScaleCaptured)
        {
            maxScale = gameObject.transform.localScale.x;
            maxScaleCaptured = true;
        }
        Update();
    }
}
