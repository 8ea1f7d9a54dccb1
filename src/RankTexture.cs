/*
 * Shows a rank on the attached tk2d sprite by adding a one-letter suffix to a fixed sprite-name
 * prefix and switching the sprite to that name.
 */
using UnityEngine;

public class RankTexture : MonoBehaviour {

    private void SetRank(Golf2Define.Rank rank)
    {
        string texture = "mach_font_rank_";
        switch (rank)
        {
            // Top uses the "s" suffix. Any rank not listed here falls back to "f", the same as F.
            case(Golf2Define.Rank.Top):
                texture += "s";     
                break;
            case Golf2Define.Rank.A:
                texture += "a";
                break;
            case Golf2Define.Rank.B:
                texture += "b";
                break;
            case Golf2Define.Rank.C:
                texture += "c";
                break;
            case Golf2Define.Rank.D:
                texture += "d";
                break;
            case Golf2Define.Rank.E:
                texture += "e";
                break;
            case Golf2Define.Rank.F:
                texture += "f";
                break;
            default:
                texture += "f";
                break;
        }
        gameObject.GetComponent<tk2dSprite>().SetSprite(texture);
    }
}
