/*
 * Lazily created singleton holding the current language: the first read of Instance builds it,
 * mapping a Japanese system language to Japanese and every other to English, and SetLanguage can
 * overwrite that choice afterwards.
 */
using UnityEngine;

public class LanguageManager
{

    public SystemLanguage inLanguage;
    public void SetLanguage (SystemLanguage getIn)
    {
        inLanguage = getIn;
    }

    private static LanguageManager mInstance;

    private LanguageManager ()
    {
        SystemLanguage systemLanguage = Application.systemLanguage;
        switch (systemLanguage)
        {
        case SystemLanguage.Japanese:
            inLanguage = SystemLanguage.Japanese;
            break;

        default:
            inLanguage = SystemLanguage.English;
            break;
        }
    }

    public static LanguageManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new LanguageManager ();
            }
            return mInstance;
        }
    }
}
