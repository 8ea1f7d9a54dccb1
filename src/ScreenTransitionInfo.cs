/*
 * MakeSimple sets only screen, leaving roundIndex at 0 and lastPlayHoleSceneName null.
 */
using UnityEngine;

public struct ScreenTransitionInfo 
{
    public static ScreenTransitionInfo MakeSimple(Screens screen)
    {
        return new ScreenTransitionInfo { screen = screen };
    }

    // params 

    public Screens screen;

    public int roundIndex;

    public string lastPlayHoleSceneName;
}
