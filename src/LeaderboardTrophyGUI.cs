/*
 * Shows the leaderboard's tournament thumbnails six to a page, with a page counter, and wraps
 * between pages when the arrows are pressed. Every page change and every enable goes through
 * updateGUI, which rebuilds each thumbnail's sprite name from the page, the slot and the current
 * language.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LeaderboardTrophyGUI : MonoBehaviour
{
    /// <summary>
    /// Pages 0 and 1 only, so there are twelve thumbnails in total.
    /// </summary>
    const int MaxEventPage = 2;
    const int MaxEventNum = 6;

    public int m_CurrentPage = 0;
    public Text m_CurrentPageText;
    public Text m_MaxPageText;
    public tk2dSprite[] m_TournamentThumbnail = new tk2dSprite[MaxEventNum];
    public LeaderboardScreen m_parentObject;

    void OnEnable()
    {
        resetCurrentPage();
        updateGUI();
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void updateGUI()
    {
        m_CurrentPageText.text = (m_CurrentPage + 1).ToString();
        m_MaxPageText.text = (MaxEventPage).ToString();

        for (int i = 0; i < MaxEventNum; i++)
        {
            string indexStr = "tour_thum_";
            // Page 1, slot 2 gives index 8, formatted as "08", so the name becomes tour_thum_08_jp
            // or tour_thum_08_en.
            int index = i + m_CurrentPage * MaxEventNum;
            indexStr += index.ToString("00");

            if (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese)
            {
                indexStr += "_jp";
            }
            else
            {
                indexStr += "_en";
            }

            m_TournamentThumbnail[i].SetSprite(indexStr);
        }
    }

    void PressRightArrow()
    {
        m_CurrentPage++;
        if (m_CurrentPage >= MaxEventPage)
        {
            m_CurrentPage = 0;
        }

        updateGUI();
    }

    void PressLeftArrow()
    {
        m_CurrentPage--;
        if (m_CurrentPage < 0)
        {
            m_CurrentPage = MaxEventPage - 1;
        }

        updateGUI();
    }

    IEnumerator WaitUpdateGUI()
    {

        // Checks every 0.1 seconds until the parent screen reports it has finished creating face
        // textures, then redraws.
        while (m_parentObject.isCreatingFaceTexture)
        {
            yield return new WaitForSeconds(0.1f);
        }

        updateGUI();
    }

    public void resetCurrentPage()
    {
        m_CurrentPage = 0;
        updateGUI();
    }

    public int CurrentPage()
    {
        return m_CurrentPage;
    }
}
