/*
 * Shows coin present dialogs from the network event manager each time the object is enabled,
 * paying out coins and saving as each one opens. WaitConnectionBonus waits for syncing to finish,
 * then opens the global present if one exists and otherwise the personal one. Closing a global
 * present leads to the personal one after a half-second delay, with touch disabled in between.
 * openType records which kind is showing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PresentDialog : MonoBehaviour
{
    string secondName;

    public GameObject presentDialog;
    public tk2dSprite m_SpriteTitle;
    public Text m_MessageText;
    public AutoTextSetter m_AutoTextSetter;
    public GameObject OkButton;
    public Text m_CoinNum;
    int openType;  // 1:全体 2:個人

	// Use this for initialization
	void Start()
	{
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnEnable()
    {
        // Runs on every enable, so re-enabling the object checks for presents again.
        StartCoroutine("WaitConnectionBonus");
    }

    // 全体プレゼント表示
    public void openDialog()
    {
        openType = 1;
        OkButton.SetActive(true);

        m_SpriteTitle.gameObject.SetActive(true);
        string spriteName = "title_present_";
        if (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese)
        {
            spriteName += "jp";
        }
        else {
            spriteName += "en";
        }
        
        this.m_AutoTextSetter.setTextFileName("present", 0);
        this.m_CoinNum.text = Singleton<NCMBEventManager>.Instance.GetCoinPresentValue().ToString();
        

        m_SpriteTitle.SetSprite(spriteName);

        presentDialog.SetActive(true);
        // Coins are credited and the present id is stored when the dialog opens, before OK is
        // pressed, and Save is called right away.
        Singleton<Game>.Instance.PlayerMoney += Singleton<NCMBEventManager>.Instance.GetCoinPresentValue();
        Singleton<Game>.Instance.PresentFlag = Singleton<NCMBEventManager>.Instance.GetCoinPresentId();
        Singleton<Game>.Instance.Save();
    }



    void closeDialog()
    {
        Singleton<SoundManager>.Instance.PlaySE("Decide");
        presentDialog.SetActive(false);
        // Only a global present leads on to a personal one; closing a personal dialog just hides
        // it.
        if(openType == 1)
        {
            if (Singleton<NCMBEventManager>.Instance.IsExistPersonalCoinPresent()) {
                // Touch is blocked during the 0.5 second wait, and WaitPersonalBonus re-enables it
                // before opening the personal dialog.
                Singleton<Fade>.Instance.DisableTouch();
                StartCoroutine("WaitPersonalBonus");
            }
        }
    }

    // 個人ボーナス開く待機
    IEnumerator WaitPersonalBonus()
    {
        yield return new WaitForSeconds(0.5f);
        Singleton<Fade>.Instance.EnableTouch();
        openPersonalDialog();
    }

    public void openPersonalDialog()
    {
        openType = 2;
        OkButton.SetActive(true);

        m_SpriteTitle.gameObject.SetActive(true);
        string spriteName = "title_present_";
        if (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese)
        {
            spriteName += "jp";
        }
        else
        {
            spriteName += "en";
        }

        this.m_AutoTextSetter.setTextFileName("kobetu_present", 0);
        this.m_CoinNum.text = Singleton<NCMBEventManager>.Instance.GetPersonalCoinPresentValue().ToString();

        m_SpriteTitle.SetSprite(spriteName);

        presentDialog.SetActive(true);
        Singleton<Game>.Instance.PlayerMoney += Singleton<NCMBEventManager>.Instance.GetPersonalCoinPresentValue();
        Singleton<Game>.Instance.PersonalPresentFlag = Singleton<NCMBEventManager>.Instance.GetPersonalCoinPresentId();
        Singleton<Game>.Instance.Save();
    }

    IEnumerator WaitConnectionBonus()
    {
        // Polls once per frame until the sync finishes.
        while (Singleton<NCMBEventManager>.Instance.IsSyncConnecting())
        {
            yield return null;
        }

        if( Singleton<NCMBEventManager>.Instance.IsPreparedNetwork() == false)
        {
            yield break;
        }
        
        if(Singleton<NCMBEventManager>.Instance.IsExistCoinPresent() == false
             && Singleton<NCMBEventManager>.Instance.IsExistPersonalCoinPresent() == false )
        {
            yield break;
        }

        // When both presents exist, only the global one opens here; the personal one follows
        // through closeDialog.
        if( Singleton<NCMBEventManager>.Instance.IsExistCoinPresent())
        {
            openDialog();
        }
        else if( Singleton<NCMBEventManager>.Instance.IsExistPersonalCoinPresent() )
        {
            openPersonalDialog();
        }
    }

    public bool IsEnable()
    {
        // Reports the dialog panel's own active flag, not this component's.
        return presentDialog.activeSelf;
    }
}
