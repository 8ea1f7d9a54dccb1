/*
 * Serializable record for one hole: scene name and sprite number come from serialized data, while
 * StageNo and course type are assigned at runtime by CourseSelect.Start.
 */
using UnityEngine;
using System;

[Serializable]
public class HoleInfo
{
    [SerializeField] private int dummy;
    [SerializeField] private string sceneName;
    private CourseSelect.CourseTypes courseType;
    [SerializeField]
    private string spriteNum = "000";
    public int StageNo { get; set; }
    public string SceneName
    {
        get { return sceneName; }
    }

    /// <summary>
    /// Replaces the serialized scene name that SceneName returns.
    /// </summary>
    public void ChangeSceneName(string name)
    {
        sceneName = name;
    }
    public string SpriteNum
    {
        get { return spriteNum; }
    }
    public CourseSelect.CourseTypes CourseType
    {
        get { return courseType; }
        set { courseType = value; }
    }
}
