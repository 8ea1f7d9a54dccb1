/*
 * Opens the buy window in skill-point mode with the player's current money. On close, it refreshes
 * skill points on whichever origin screens are assigned, then hides itself.
 */
using UnityEngine;

/// <summary>
/// スペシャルポイントを買うウインドウの制御
/// </summary>
public class StatusPts_PurchaseScreen : MonoBehaviour {
    public ItemWindow.BuyWindow m_BuyWindow;
    public ProfileScreen originScreen;
    public StatusEditGui originScreen_Se;

    public void OpenWindow()
    {
        m_BuyWindow.gameObject.SetActive(true);
        m_BuyWindow.Open_SkillPoint(Singleton<Game>.Instance.PlayerMoney);
    }

    public void CloseWindow()
    {
        // Each origin screen is optional, and Unity's null check skips any that is not assigned.
        // If both are assigned, both are refreshed.
        if (originScreen) { 
            originScreen.UpdateSkillPoint();
        }

        if (originScreen_Se) { 
            originScreen_Se.UpdateSkillPoint();
        }

        this.gameObject.SetActive(false);
    }
}
