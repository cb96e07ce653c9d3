/*
 * Holds localized UI strings from per-language plists and picks fonts to match. The constructor
 * loads the English base file into m_baseBag, then loads the system-chosen language into
 * m_stringBag: Korean for Korean and English for anything else. Keys are stored by their string
 * hash, so lookups hash the caller's key the same way. GetFont returns the base-language font when
 * a string is identical in both bags, which means it is untranslated, and the current language's
 * font otherwise.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using PelbeLor.Library;
using PelbeLor.Library.Unity;
using PelbeLor.Library.Data;


public class StringBagDataStorage : LogicDataStorageBase
{
    #region 멤버 변수
    Dictionary<SupportLanguage, string> m_plistFileName;
    Dictionary<SupportLanguage, string> m_fontFileName;

    Dictionary<int, string> m_stringBag;
    Dictionary<int, string> m_baseBag;
    readonly SupportLanguage m_baseLanguage;                    //base String이 존재하는 언어
    SupportLanguage m_currentLanguage;                          //현재 언어

    const string m_kLanguageString = "StringBagLanguage";

    string m_path;
    #endregion

    
    #region 생성자
    public StringBagDataStorage(string path)
    {
        m_path = path;
        m_baseLanguage = SupportLanguage.kEnglish;
        m_plistFileName = new Dictionary<SupportLanguage, string>();
        m_fontFileName = new Dictionary<SupportLanguage,string>();

        m_plistFileName.Add(SupportLanguage.kEnglish, "StringBag_en");
		m_fontFileName.Add(SupportLanguage.kEnglish, "Font/GODOB");

        m_plistFileName.Add(SupportLanguage.kKorean, "StringBag_kr");
		m_fontFileName.Add(SupportLanguage.kKorean, "Font/GODOB");
        SupportLanguage defaultLanguage = m_baseLanguage;

        switch (Application.systemLanguage)
        {
            case SystemLanguage.English:
                defaultLanguage = SupportLanguage.kEnglish;
                break;
            case SystemLanguage.Korean:
                defaultLanguage = SupportLanguage.kKorean;
                break;
            default:
                defaultLanguage = SupportLanguage.kEnglish;
                break;
        }

        Load(m_path + m_plistFileName[m_baseLanguage]);
        // Copies the base strings before ChangeLanguage replaces m_stringBag with the chosen
        // language.
        m_baseBag = new Dictionary<int,string>(m_stringBag);
        ChangeLanguage(defaultLanguage);
    }
    #endregion

    public override void Load(PList plist)
    {
        m_stringBag = new Dictionary<int,string>();

        foreach (var p in plist)
        {
            // Add throws if two plist keys share a hash code.
            m_stringBag.Add(p.Key.GetHashCode(), (string)p.Value);
        }               
    }

    #region 가져오기
    public string GetString(string key)
    {
        int hash = key.GetHashCode();

        if (!m_stringBag.ContainsKey(hash))
        {
            // A missing key yields this placeholder text rather than an exception.
            return "String Bag Key Not Found";
        }
        // Turns literal backslash-n sequences from the plist into real line breaks, so "A\nB"
        // typed in the file becomes two lines.
        return m_stringBag[hash].Replace("\\n", "\n");
    }
    public string GetString(string key, string item)
    {
        // The looked-up string is a format pattern, and item fills its {0}.
        return string.Format(GetString(key), item);
    }
    public void ChangeLanguage(SupportLanguage language)
    {

        m_currentLanguage = language;
        // Languages without a file fall back to the base strings, but m_currentLanguage still
        // records the requested language.
        if (m_plistFileName.ContainsKey(language))
            Load(m_path + m_plistFileName[language]);
        else
            Load(m_path + m_plistFileName[m_baseLanguage]);
    }
    public Font GetFont(string key)
    {
        int hash = key.GetHashCode();
        if (m_baseBag.ContainsKey(hash) && m_stringBag.ContainsKey(hash) && m_baseBag[hash] == m_stringBag[hash])
            return ResourceManager.Instance.Load<Font>(m_fontFileName[m_baseLanguage]);
        else
            return ResourceManager.Instance.Load<Font>(m_fontFileName[m_currentLanguage]);
    }
    #endregion
}
