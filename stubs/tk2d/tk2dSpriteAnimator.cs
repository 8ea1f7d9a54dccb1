// Stand-in for tk2dSpriteAnimator (2D Toolkit): plays its blank one-frame clip, which ends on the next frame
// and raises AnimationCompleted.
using System;
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
    readonly tk2dSpriteAnimationClip clip = new tk2dSpriteAnimationClip();
    bool playing;

    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

    public void Play() { playing = true; }

    public void StopAndResetFrame() { playing = false; }

    void Update()
    {
        if (!playing) return;
        playing = false;
        if (AnimationCompleted != null) AnimationCompleted(this, clip);
    }
}
