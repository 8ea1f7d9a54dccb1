/*
 * Wraps a scene reference so callers can load by name or by build index through one LoadLevel
 * call; both variants log what they loaded.
 */
using UnityEngine;

public abstract class SceneIdentifier
{
    public abstract void LoadLevel();
}

public class SceneName : SceneIdentifier
{
    public SceneName(string sceneName)
    {
        this.sceneName = sceneName;
    }

    /// <summary>
    /// ロード処理
    /// </summary>
    public override void LoadLevel()
    {
        // ここで名称置き換え
        string rewriteSceneName = Singleton<CourseSelectManager>.Instance.rewriteSceneName(sceneName);

        // CourseSelectManager rewrites the stored name only at load time, so GetSceneName still
        // returns the name as it was given.
        Application.LoadLevel(rewriteSceneName);
        Debug.Log("LoadNextScene(nameId):" + rewriteSceneName);
    }

    public string GetSceneName()
    {
        return sceneName;
    }

    // fields

    private string sceneName;
}

public class SceneIndex : SceneIdentifier
{
    public SceneIndex(int sceneIndex)
    {
        this.sceneIndex = sceneIndex;
    }

    /// <summary>
    /// ロード処理
    /// </summary>
    public override void LoadLevel()
    {
        Application.LoadLevel(sceneIndex);
        Debug.Log("LoadNextScene(indexId):" + sceneIndex);
        Debug.Log("LoadedLevel = " + Application.loadedLevel);
    }

    // fields

    private int sceneIndex;
}
