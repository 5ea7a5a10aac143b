/*
 * Stores one localization check failure: its language, error type, dialog file and a readable
 * message, as filled in by the constructor.
 */
using UnityEngine;

public class LanguageErrorLog
{
    public AvailableLanguages selectedLanguage;
    public LanguageErrorType errorType;
    public ScriptDialogFile parentDialogFile;
    public string errorMessage;

    public LanguageErrorLog(AvailableLanguages targetLanguage, LanguageErrorType selectedErrorType, ScriptDialogFile selectedDialogFile, string newErrorMessage)
    {
        selectedLanguage = targetLanguage;
        errorType = selectedErrorType;
        parentDialogFile = selectedDialogFile;
        errorMessage = newErrorMessage;
    }
}
