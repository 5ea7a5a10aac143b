// Imports the exported CSV line lists (Content_Manager.*CSV paths) into the Content_Manager prefab:
// - Lines_ActorSingleLines.csv: ID,Actor,TalkState,en_US,fr_FR,... -> DialogLines keyed "ActorSingleLines/<ID>"
// - Lines_ObjectList.csv: ID,en_US,fr_FR,... -> the Aaron lines that object combinations say ("ObjectList/<ID>")
// - Lines_PickUpCombinations.csv: Object,ObjectState,TargetObject,TargetState,CombinationType,Line
//   (Line: an ObjectList ID, or the PlayerActionAnims name of a Reaction)
// The first row names the columns; Actor, TalkState, ObjectState and TargetState may be left empty. Quoted fields
// may hold commas, doubled quotes and line breaks. Bad rows go to the import error log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Both imports clear their target list first and then fill it from the parsed rows, so a missing
/// or empty file leaves the list empty; each row is a column-name dictionary built by ReadCSV.
/// </summary>
public class CSVImporter : MonoBehaviour
{
    #region Import

    public void ImportSingleLinesFromCSV(List<DialogLine> availableTextLines)
    {
        availableTextLines.Clear();

        foreach (Dictionary<string, string> row in ReadCSV(Content_Manager.actorSingleLinesCSV))
        {
            // Rows without an ID are dropped without being logged.
            string lineID = GetValue(row, "ID");
            if (string.IsNullOrEmpty(lineID))
                continue;

            DialogLine newLine = new DialogLine();
            newLine.lineType = DialogLineType.SingleLine;
            newLine.audioKeyName = ToolsDialog.singleLineFolderPath + lineID;
            newLine.parentScriptTitle = lineID;
            // An empty or unknown Actor falls back to Player (an unknown one is also logged), and
            // the same holds for TalkState with None.
            newLine.parentActor = ParseEnum(GetValue(row, "Actor"), Manager.Actors.Player, lineID);
            newLine.actorTalkState = ParseEnum(GetValue(row, "TalkState"), TalkState.None, lineID);
            SetLanguageLines(newLine, row);

            availableTextLines.Add(newLine);
        }

        Debug.Log("ImportSingleLinesFromCSV(): " + availableTextLines.Count + " lines.");
    }

    public void ImportCombineDataFromCSV(List<ObjectIDCombinations> availableObjectCombinations)
    {
        availableObjectCombinations.Clear();

        //OBJECT LIST LINES
        Dictionary<string, DialogLine> objectListLines = new Dictionary<string, DialogLine>();
        foreach (Dictionary<string, string> row in ReadCSV(Content_Manager.objectBaseDescriptionCSV))
        {
            string lineID = GetValue(row, "ID");
            if (string.IsNullOrEmpty(lineID))
                continue;

            DialogLine newLine = new DialogLine();
            newLine.SetObjectListLineValues(lineID, GetValue(row, "en_US"));
            SetLanguageLines(newLine, row);
            // A repeated ID replaces the earlier line, so the last row with that ID is the one the
            // combinations use.
            objectListLines[lineID] = newLine;
        }

        //COMBINATIONS
        foreach (Dictionary<string, string> row in ReadCSV(Content_Manager.objectCombinationListCSV))
        {
            // Only used in error messages: a row with Object A and TargetObject B is reported as
            // A+B.
            string rowName = GetValue(row, "Object") + "+" + GetValue(row, "TargetObject");
            ObjectID selectedObject = ParseEnum(GetValue(row, "Object"), ObjectID.None, rowName);
            ObjectID targetObject = ParseEnum(GetValue(row, "TargetObject"), ObjectID.None, rowName);
            if (selectedObject == ObjectID.None || targetObject == ObjectID.None)
            {
                ToolsImporter.LogError("CSV " + Path.GetFileName(Content_Manager.objectCombinationListCSV) + ": combination '" + rowName + "' has an invalid object!");
                continue;
            }

            // An empty ObjectState groups the row under None, the same as an invalid one.
            ObjectStates objectState = ParseEnum(GetValue(row, "ObjectState"), ObjectStates.None, rowName);

            ObjectIDLine newLine = new ObjectIDLine();
            newLine.objectName = targetObject.ToString();
            newLine.selectedObject = targetObject;
            newLine.objectState = ParseEnum(GetValue(row, "TargetState"), ObjectStates.None, rowName);
            // An empty CombinationType means Line, so the Line column must then name an ObjectList
            // ID.
            newLine.combinationType = ParseEnum(GetValue(row, "CombinationType"), CombinationType.Line, rowName);

            string lineValue = GetValue(row, "Line");
            DialogLine objectListLine;
            // Reactions and Actions carry the Line text itself in en_US, with no lookup in the
            // object list.
            if (newLine.combinationType == CombinationType.Reaction || newLine.combinationType == CombinationType.Action)
            {
                newLine.selectedLine = new DialogLine { en_US = lineValue, parentActor = Manager.Actors.Player };
            }
            else if (lineValue != null && objectListLines.TryGetValue(lineValue, out objectListLine))
            {
                newLine.selectedLine = objectListLine;
            }
            else
            {
                ToolsImporter.LogError("CSV " + Path.GetFileName(Content_Manager.objectCombinationListCSV) + ": combination '" + rowName + "' line '" + lineValue + "' is not in " + Path.GetFileName(Content_Manager.objectBaseDescriptionCSV) + "!");
                continue;
            }

            // Rows sharing Object and ObjectState are gathered into one ObjectIDCombinations in
            // file order, so the list holds one entry per object and state pair.
            ObjectIDCombinations combination = availableObjectCombinations.Find(x => x.selectedObject == selectedObject && x.objectState == objectState);
            if (combination == null)
            {
                combination = new ObjectIDCombinations { objectName = selectedObject.ToString(), selectedObject = selectedObject, objectState = objectState };
                availableObjectCombinations.Add(combination);
            }
            combination.combinationLines.Add(newLine);
        }

        Debug.Log("ImportCombineDataFromCSV(): " + availableObjectCombinations.Count + " objects with combinations.");
    }

    #endregion

    #region CSV Reading

    /// <summary>
    /// Each name is also the name of a public DialogLine field, which SetLanguageLines sets by
    /// reflection.
    /// </summary>
    private static readonly string[] LANGUAGE_COLUMNS = { "en_US", "fr_FR", "it_IT", "de_DE", "es_ES", "es_MX", "ru", "pl", "pt_PT", "pt_BR", "ja", "ko", "zn_CN", "zn_TW", "tr" };

    //Every language column is named after its DialogLine field
    private static void SetLanguageLines(DialogLine selectedLine, Dictionary<string, string> row)
    {
        foreach (string language in LANGUAGE_COLUMNS)
        {
            string value = GetValue(row, language);
            // Empty cells leave the field's existing value, so a missing translation is not
            // overwritten with an empty string.
            if (!string.IsNullOrEmpty(value))
                typeof(DialogLine).GetField(language).SetValue(selectedLine, value);
        }
    }

    private static string GetValue(Dictionary<string, string> row, string column)
    {
        string value;
        // A column the row lacks gives null, while a present cell is trimmed of surrounding
        // whitespace.
        return row.TryGetValue(column, out value) ? value.Trim() : null;
    }

    private static T ParseEnum<T>(string value, T defaultValue, string rowName) where T : struct
    {
        if (string.IsNullOrEmpty(value))
            return defaultValue;

        T result;
        // Enum.TryParse is case-sensitive here and also accepts a number, e.g. 2 becomes the enum
        // value 2 even if no member has it.
        if (Enum.TryParse(value, out result))
            return result;

        ToolsImporter.LogError("CSV row '" + rowName + "': '" + value + "' is not a valid " + typeof(T).Name + "!");
        return defaultValue;
    }

    //Rows as column name -> value, from the header row
    private static List<Dictionary<string, string>> ReadCSV(string filePath)
    {
        List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();

        if (!File.Exists(filePath))
        {
            ToolsImporter.LogError("CSV file '" + filePath + "' NOT found!");
            return rows;
        }

        List<List<string>> records = ParseRecords(File.ReadAllText(filePath));
        if (records.Count == 0)
            return rows;

        List<string> header = records[0];
        // Records start at index 1 past the header, so i + 1 is the row's number in the file
        // counting the header as 1, unless a quoted field spans lines.
        for (int i = 1; i < records.Count; i++)
        {
            List<string> record = records[i];
            // A blank line parses to a single empty field, so it is skipped rather than kept as an
            // empty row.
            if (record.Count == 1 && string.IsNullOrWhiteSpace(record[0]))
                continue;

            // Rows with fewer fields than the header are kept; their missing columns read as null
            // through GetValue.
            if (record.Count > header.Count)
            {
                ToolsImporter.LogError("CSV " + Path.GetFileName(filePath) + " row " + (i + 1) + " has " + record.Count + " fields, the header has " + header.Count + "!");
                continue;
            }

            Dictionary<string, string> row = new Dictionary<string, string>();
            for (int j = 0; j < record.Count; j++)
            {
                // Header names are trimmed but values are not until GetValue; if two header
                // columns share a name, the later one wins.
                row[header[j].Trim()] = record[j];
            }
            rows.Add(row);
        }

        return rows;
    }

    private static List<List<string>> ParseRecords(string text)
    {
        List<List<string>> records = new List<List<string>>();
        List<string> record = new List<string>();
        StringBuilder field = new StringBuilder();
        bool inQuotes = false;

        // One pass over the text with a quote state: inside quotes, commas and line breaks are
        // plain text and a doubled quote is one quote, e.g. a,"b ""x"", c" then CRLF then d gives
        // the records [a, b "x", c] and [d].
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (inQuotes)
            {
                if (c == '"' && i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
                else if (c == '"') inQuotes = false;
                else field.Append(c);
            }
            else if (c == '"') inQuotes = true;
            else if (c == ',') { record.Add(field.ToString()); field.Clear(); }
            else if (c == '\n' || c == '\r')
            {
                // CRLF counts as one break, so Windows files don't produce blank records; a lone
                // CR or LF also ends a record.
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                record.Add(field.ToString()); field.Clear();
                records.Add(record);
                record = new List<string>();
            }
            else field.Append(c);
        }

        // The last record is kept when the file doesn't end with a line break; after a final break
        // both are empty, so nothing extra is added.
        if (field.Length > 0 || record.Count > 0)
        {
            record.Add(field.ToString());
            records.Add(record);
        }

        return records;
    }

    #endregion
}
