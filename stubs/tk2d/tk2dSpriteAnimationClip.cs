// Stand-in for tk2dSpriteAnimationClip (2D Toolkit): a sprite animation clip (blank: one frame).
public class tk2dSpriteAnimationClip
{
}
