/*
 * Holds one dialog line: where it belongs, its audio key, speaking actor and talk state, and its
 * text in each supported language as separate string fields. The text getters pick the field for a
 * language, either passed in or read from Manager.currentGamePrefs. They fall back to en_US when
 * that field is empty, so en_US acts as the base text for every language. Clone, SetParentScript
 * and SetObjectListLineValues fill fields from another line, from a Script, or from object-list
 * values.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DialogLine
{

    /// <summary>
    /// Copied from the owning Script by SetParentScript.
    /// </summary>
    public string parentScriptTitle;
    public ScriptDialogFile parentDialogFile;
    public DialogLineType lineType;
    public FileAudioState dialogAudioState;
    /// <summary>
    /// For object-list lines this is prefixed with ToolsDialog.objectListFolderPath.
    /// </summary>
    public string audioKeyName;
    public Manager.Actors parentActor;
    public TalkState actorTalkState; // set to none for minigame lines , NPCs and system lines 
    /// <summary>
    /// Used whenever the chosen language's field is null or empty.
    /// </summary>
    public string en_US;//English
    //Other Language 
    public string fr_FR; //Francais
    public string it_IT; //Italiano
    public string de_DE; //German
    public string es_ES; //Spanish
    public string es_MX; //Spanish2
    public string ru; //Russian 
    public string pl; //Polish
    public string pt_PT; //Portuguese
    public string pt_BR; //Brazilan Portuguese
    public string ja; //Japanese
    public string ko; //Korean
    public string zn_CN; //Chinese 
    public string zn_TW; //Chinese2
    public string tr; //Turkish

    /// <summary>
    /// Joins two text pieces with a space and moves a final ?, . or ! from the first piece to the
    /// end of the result. Example: "Wait." and "for me" give "Wait for me."; "Hi" and "there" give
    /// "Hi there". A null or empty first piece returns the second unchanged, and only one trailing
    /// mark is moved.
    /// </summary>
    private string AppendTextLine(string currentLine, string addedLine)
    {
        if (string.IsNullOrEmpty(currentLine))
        {
            currentLine = addedLine;
        }
        else
        {
            // characterCheck is reused as the suffix: it keeps the mark when one was removed and
            // is emptied otherwise.
            string characterCheck = currentLine[currentLine.Length - 1].ToString();
            if (characterCheck == "?" || characterCheck == "." || characterCheck == "!")
            {
                currentLine = currentLine.Remove(currentLine.Length - 1);
            }
            else
            {
                characterCheck = "";
            }
            currentLine = currentLine + " " + addedLine + characterCheck;
        }
        return currentLine;
    }

    /// <summary>
    /// Copies location, audio key, actor, talk state and every language string from another line.
    /// lineType and dialogAudioState keep their current values, and a null argument throws.
    /// </summary>
    public void Clone(DialogLine selectedLine)
    {
        parentScriptTitle = selectedLine.parentScriptTitle;
        parentDialogFile = selectedLine.parentDialogFile;
        audioKeyName = selectedLine.audioKeyName;
        actorTalkState = selectedLine.actorTalkState;
        parentActor = selectedLine.parentActor;
        en_US = selectedLine.en_US;
        fr_FR = selectedLine.fr_FR;
        it_IT = selectedLine.it_IT;
        de_DE = selectedLine.de_DE;
        es_ES = selectedLine.es_ES;
        es_MX = selectedLine.es_MX;
        ru = selectedLine.ru;
        pl = selectedLine.pl;
        pt_PT = selectedLine.pt_PT;
        pt_BR = selectedLine.pt_BR;
        ja = selectedLine.ja;
        ko = selectedLine.ko;
        zn_CN = selectedLine.zn_CN;
        zn_TW = selectedLine.zn_TW;
        tr = selectedLine.tr;
    }
    /// <summary>
    /// Makes the same field choice as GetActiveLanguageLine, but for the language in
    /// Manager.currentGamePrefs, and adds one extra step for Asian languages.
    /// </summary>
    public string GetActiveLanguageLineFromGamePrefs()
    {
        string localLine;
        // A language value not listed below keeps the en_US text.
        localLine = en_US;
        if (Manager.currentGamePrefs.selectedLanguage == AvailableLanguages.English)
        {
            localLine = en_US;
        }

        else if (Manager.currentGamePrefs.selectedLanguage == AvailableLanguages.French)
        {
            localLine = fr_FR;
        }
        else if (Manager.currentGamePrefs.selectedLanguage == AvailableLanguages.Italian)
        {
            localLine = it_IT;
        }
        else if (Manager.currentGamePrefs.selectedLanguage == AvailableLanguages.German)
        {
            localLine = de_DE;
        }
        else if (Manager.currentGamePrefs.selectedLanguage == AvailableLanguages.Spanish_ES)
        {
            localLine = es_ES;
        }
        else if (Manager.currentGamePrefs.selectedLanguage == AvailableLanguages.Spanish_MX)
        {
            localLine = es_MX;
        }
        else if (Manager.currentGamePrefs.selectedLanguage == AvailableLanguages.Russian)
        {
            localLine = ru;
        }
        else if (Manager.currentGamePrefs.selectedLanguage == AvailableLanguages.Polish)
        {
            localLine = pl;
        }
        else if (Manager.currentGamePrefs.selectedLanguage == AvailableLanguages.Portuguese_PT)
        {
            localLine = pt_PT;
        }
        else if (Manager.currentGamePrefs.selectedLanguage == AvailableLanguages.Portuguese_BR)
        {
            localLine = pt_BR;
        }
        else if (Manager.currentGamePrefs.selectedLanguage == AvailableLanguages.Japanese)
        {
            localLine = ja;
        }
        else if (Manager.currentGamePrefs.selectedLanguage == AvailableLanguages.Korean)
        {
            localLine = ko;
        }
        else if (Manager.currentGamePrefs.selectedLanguage == AvailableLanguages.Chinese_Traditional)
        {
            localLine = zn_CN;
        }
        else if (Manager.currentGamePrefs.selectedLanguage == AvailableLanguages.Chinese_Simplified)
        {
            localLine = zn_TW;
        }
        else if (Manager.currentGamePrefs.selectedLanguage == AvailableLanguages.Turkish)
        {
            localLine = tr;
        }

        // An empty translation falls back to English, so the player sees English text rather than
        // a blank.
        if (string.IsNullOrEmpty(localLine))
        {
            localLine = en_US;
        }
        if (!string.IsNullOrEmpty(localLine))
        {
            //sanitize for Asian languages 
            if (ToolsDialog.IsUsingAsianLanguage())
            {
                // Each | becomes a zero-width space, which renders as nothing but lets text wrap
                // at that point; other languages keep the | as written.
                localLine = localLine.Replace("|", "\u200B");
            }
        }

        return localLine;


    }
    /// <summary>
    /// Returns the text for a given language without reading game prefs. Empty entries fall back to
    /// en_US, and | markers are left in place.
    /// </summary>
    public string GetActiveLanguageLine(AvailableLanguages selectedLanguage)
    {
        string localLine;
        localLine = en_US;
        if (selectedLanguage == AvailableLanguages.English)
        {
            localLine = en_US;
        }

        else if (selectedLanguage == AvailableLanguages.French)
        {
            localLine = fr_FR;
        }
        else if (selectedLanguage == AvailableLanguages.Italian)
        {
            localLine = it_IT;
        }
        else if (selectedLanguage == AvailableLanguages.German)
        {
            localLine = de_DE;
        }
        else if (selectedLanguage == AvailableLanguages.Spanish_ES)
        {
            localLine = es_ES;
        }
        else if (selectedLanguage == AvailableLanguages.Spanish_MX)
        {
            localLine = es_MX;
        }
        else if (selectedLanguage == AvailableLanguages.Russian)
        {
            localLine = ru;
        }
        else if (selectedLanguage == AvailableLanguages.Polish)
        {
            localLine = pl;
        }
        else if (selectedLanguage == AvailableLanguages.Portuguese_PT)
        {
            localLine = pt_PT;
        }
        else if (selectedLanguage == AvailableLanguages.Portuguese_BR)
        {
            localLine = pt_BR;
        }
        else if (selectedLanguage == AvailableLanguages.Japanese)
        {
            localLine = ja;
        }
        else if (selectedLanguage == AvailableLanguages.Korean)
        {
            localLine = ko;
        }
        else if (selectedLanguage == AvailableLanguages.Chinese_Traditional)
        {
            localLine = zn_CN;
        }
        else if (selectedLanguage == AvailableLanguages.Chinese_Simplified)
        {
            localLine = zn_TW;
        }
        else if (selectedLanguage == AvailableLanguages.Turkish)
        {
            localLine = tr;
        }

        if (string.IsNullOrEmpty(localLine))
        {
            localLine = en_US;
        }

        return localLine;


    }

    /// <summary>
    /// Takes only the title and the dialog file; a null Script throws.
    /// </summary>
    public void SetParentScript(Script parentScript)
    {
        parentScriptTitle = parentScript.scriptTitle;
        parentDialogFile = parentScript.parentDialogFile;
    }

    //objectlist specific
    internal void SetObjectListLineValues(string audioKeyName, string enUS)
    {
        // Sets the line up as an object-list entry spoken by the Player. The parameter shadows the
        // field, hence this.audioKeyName. Other languages are left unchanged.
        lineType = DialogLineType.ObjectList;
        this.audioKeyName = ToolsDialog.objectListFolderPath + audioKeyName;
        parentActor = Manager.Actors.Player;
        en_US =enUS;
    }
}
