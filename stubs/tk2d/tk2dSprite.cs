// Stand-in for tk2dSprite (2D Toolkit): the sprite component; all it holds is in tk2dBaseSprite.
public class tk2dSprite : tk2dBaseSprite
{
}
