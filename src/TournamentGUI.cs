/*
 * Holds the tournament screens wired in the editor. Its one implemented handler is for the reward
 * screen's OK button: it plays the "Cancel" sound effect and hides that screen. The ranking,
 * profile and trophy handlers have empty bodies.
 */
using UnityEngine;
using UnityEngine.UI;

public class TournamentGUI : MonoBehaviour
{
    #region Serializeフィールド

    [SerializeField]    // 大会報酬画面GUI
    GameObject m_RewardScreenGUI;
    [SerializeField]    // 大会最終順位画面GUI
    GameObject m_FinishIndexScreenGUI;
    [SerializeField]    // スコア速報画面
    GameObject m_DetailScreen;
    [SerializeField]    // 全員Play後の大会詳細画面
    GameObject m_EndTournamentDetailScreen;
    [SerializeField]    // メインメニュー画面
    GameObject m_MainMenuScreen;
    #endregion

    // 大会の報酬画面を閉じるときの処理
    public void tournamentRewardOkButtonPressed()
    {
        Singleton<SoundManager>.Instance.PlaySE("Cancel");
        // Only deactivates the reward screen; no other screen is activated in its place.
        m_RewardScreenGUI.SetActive(false);
    }

    private void tournamentRankingUserInfoButton()
    {
    }

    public void closeTournamentProfileGUI()
    {
    }

    private void openTournamentTrophyTab() { }

    private void openTournamentProfileTab()
    {
    }

    public void TournamentRankingButtonPressed()
    {
    }

    public void TournamentRewardRankingButtonPressed()
    {
    }

    public void TournamentRankingBackButtonPressed()
    {
    }
}
