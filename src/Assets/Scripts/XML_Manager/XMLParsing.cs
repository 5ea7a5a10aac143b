using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Timers;
using System.Globalization;

//Script that is used to read the FMOD xml files to make the dialogue lip sync

public class XMLParsing : MonoBehaviour
{
    //used to read the FMOD xml files to make the dialogue lip sync
    public static List<DialogLineLength> CreateDialogueXMLDic(List<DialogLineLength> allDialogAudioLength)
    {
        // The caller's list is cleared and refilled in place, and the same list is returned.
        allDialogAudioLength.Clear();
        string resultText = "";

        string path = Content_Manager.audioFolderPath;
        string submittedBank = "*.xml";  // For FMOD5
        // Only files directly in the audio folder are read, not subfolders.
        string[] paths = Directory.GetFiles(path, submittedBank);

        foreach (string p in paths)
        {
            ReadXML(p, allDialogAudioLength);
        }


        allDialogAudioLength.Sort(delegate (DialogLineLength x, DialogLineLength y) { return string.Compare(x.name, y.name); });

        // return node output
        Debug.Log("CreateDialogueXMLDic() SUCCESS! Found " + allDialogAudioLength.Count + " audio files! (details below) IMPORTANT: If you added new FILES, remember to IMPORT them in FMOD so the XML gets created!\n" + resultText);

        return allDialogAudioLength;
    }


    //used to read the FMOD xml files to make the dialogue lip sync
    private static DialogLineLength ReadXML(string filePath, List<DialogLineLength> audioTableLength)
    {
        XmlDocument doc = new XmlDocument();
        // Stops the loader from fetching any external DTD or entity that the XML file refers to.
        doc.XmlResolver = null;
        doc.Load(filePath);

        DialogLineLength dialogLength = new DialogLineLength();
        foreach (XmlNode node1 in doc.DocumentElement)
        {
            //Checks if Audio File exists in the xml file
            if (node1.Attributes.GetNamedItem("class").InnerText == "AudioFile")
            {
                //Gets the name of the directories and the file name
                string fullPath = node1.FirstChild.FirstChild.InnerText;
                // Backslashes become forward slashes so the folder checks below match paths
                // written with Windows separators.
                string directoryName = Path.GetDirectoryName(fullPath).Replace("\\", "/");
                string fileName = Path.GetFileNameWithoutExtension(fullPath);
                string length = "";

                // SINGLE LINES?
                // OBJECTS?
                // SCRIPTS?
                if (directoryName == "VoiceActing/ActorSingleLines" || directoryName == "VoiceActing/ObjectList" || directoryName == "VoiceActing/Scripts")
                {
                    //Used to iterate to the length node in the xml file
                    foreach (XmlNode node2 in node1.ChildNodes)
                    {
                        //Finds the name node
                        if (node2.Attributes.GetNamedItem("name").InnerText == "length")
                        {
                            //Finds the length node
                            length = node2.FirstChild.InnerText;
                        }
                    }

                    dialogLength.name = fileName;
                    // InvariantCulture keeps "1.5" parsing the same on machines whose locale uses
                    // a comma decimal. If no "length" node was found, length is still "" and this
                    // throws.
                    dialogLength.length = float.Parse(length, CultureInfo.InvariantCulture.NumberFormat);
                    audioTableLength.Add(dialogLength);
                }
            }
        }

        return dialogLength;
    }

}
