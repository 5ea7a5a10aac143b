/*
 * Declares a language enum and an abbreviation enum of equal length, 15 members each, that line up
 * by position: German and de_DE are both 3, Turkish and tr both 14.
 */
using UnityEngine;

/// <summary>Language setting for localization settings.</summary>
public enum AvailableLanguages
{
    English,
    French,
    Italian,
    German,
    Spanish_ES,
    Spanish_MX,
    Russian,
    Polish,
    Portuguese_PT,
    Portuguese_BR,
    Japanese,
    Korean,
    Chinese_Traditional,
    Chinese_Simplified,
    Turkish,
}

/// <summary>Language names in abbreviated form.</summary>
public enum AvailableLanguagesAbbreviation
{
    en_US,
    fr_FR,
    it_IT,
    de_DE,
    es_ES,
    es_MX,
    ru,
    pl,
    pt_PT,
    pt_BR,
    ja,
    ko,
    zn_TW,
    zn_CN,
    tr,
}
