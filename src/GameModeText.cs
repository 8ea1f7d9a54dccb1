/*
 * Lists lowercase mode names as a shared array; readonly fixes only the reference, so code can
 * still overwrite its elements.
 */
using UnityEngine;

/// <summary>
/// モード文字列
/// </summary>
public class GameModeText
{
    public static readonly string[] text = {
                                               "menu",
                                              "practice",
                                              "career",
                                              "tournament",
                                              "matchplay",
                                              "tutorial"};
}
