/*
 * Builds a fixed set of phone contacts and two phones' text-message histories from TextLineID
 * keys, and refreshes a shown phone's message previews after a language change. BuildTextMessages
 * first clears currentContactList. Each Contact and TextMessage constructor then appends itself to
 * the list it is handed, so list order is creation order. The resulting message lists are wrapped
 * into wifePhone and copPhone. UpdateSelectedPhoneAllTextMessagesLanguages works on a
 * Phone_Interactions instance and pairs its spawned preview objects with that phone's messages by
 * name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Phone_Manager : MonoBehaviour
{
    [Serializable]
    public class Phone
    {
        public List<TextMessage> textMessageList;

		public Phone(List<TextMessage> textMessageList)
		{
            this.textMessageList = textMessageList;
		}
    }

    [Serializable]
	public class Contact
	{
		public TextLineID displayPhoneName;
        public TextLineID contactID;
        public TextLineID displayContactName;	//	(who ID's as)
		public string phoneNumber;

		public Contact(TextLineID contactLineID, TextLineID displayContactLineID, TextLineID phoneNumberID, List<Contact> selectedContactList, Object_Manager objectManager)
        {
			CreateContact(contactLineID, displayContactLineID, phoneNumberID, selectedContactList, objectManager);
		}

		public void CreateContact(TextLineID contactLineID, TextLineID displayContactLineID, TextLineID phoneNumberID, List<Contact> selectedContactList, Object_Manager objectManager)
        {
            contactID = contactLineID;
            // Both the stored ID and the phone display name use contactLineID; only
            // displayContactName can differ from it.
            displayPhoneName = contactLineID;

            // A display ID of None falls back to the contact's own ID.
            if (displayContactLineID == TextLineID.None)
            {
                displayContactName = contactLineID;
            }
            else
            {
                displayContactName = displayContactLineID;
            }

			// The number is resolved to a string once, in the language active at creation, so it
			// does not follow later language changes unless the contacts are rebuilt.
			phoneNumber = ToolsDialog.GetTextLineFromID(phoneNumberID).GetActiveLanguageLineFromGamePrefs();

			// Registering here means constructing a contact is enough to add it to the list; the
			// caller never adds it.
			selectedContactList.Add(this);
		}

    }

    [Serializable]
    public class TextMessage
    {
        public TextLineID messageID;
        public Contact sender;
        public TextLineID date;
        public TextLineID message;
        public bool isRead;

        /// <summary>
        /// Appends itself to selectedTextMessageList, so the order of construction is the order of
        /// the phone's message list.
        /// </summary>
        public TextMessage(Contact sender, TextLineID messageDateID, TextLineID messageID, List<TextMessage> selectedTextMessageList, Object_Manager objectManager)
		{
            this.messageID = messageID;
			this.sender = sender;
			date = messageDateID;
			// messageID and message hold the same key, and messageID's enum name also serves as
			// the lookup key against preview GameObject names.
			message = messageID;
			isRead = true;

            selectedTextMessageList.Add(this);
		}
	}

	public List<Contact> currentContactList = new List<Contact>();

	public Phone wifePhone;
	public Phone copPhone;

	public Phone_Interactions activePlayerPhone;

	public bool IsShowing()
    {
		return (activePlayerPhone != null);
	}

    public void BuildTextMessages()
    {
		Object_Manager objectManager = GetComponent<Object_Manager>();

		// Clearing first keeps repeated builds from duplicating contacts, since each constructor
		// appends.
		currentContactList.Clear();

		Contact carla = new Contact(TextLineID.contactCopWife, TextLineID.contactCopWifeDisplay, TextLineID.contactCopWife_Number, currentContactList, objectManager);
		new Contact(TextLineID.contactEmergency, TextLineID.contactEmergencyDisplay, TextLineID.contactEmergency_Number, currentContactList, objectManager);
		Contact copFriend = new Contact(TextLineID.contactCopFriend, TextLineID.contactCopFriendDisplay, TextLineID.contactCopFriend_Number, currentContactList, objectManager);
		Contact playerContact = new Contact(TextLineID.contactPlayer, TextLineID.contactPlayerDisplay, TextLineID.contactPlayer_Number, currentContactList, objectManager);

		List<TextMessage> playerMessageList = new List<TextMessage>();
		List<TextMessage> copMessageList = new List<TextMessage>();

		new TextMessage(carla, TextLineID.carla00_Date, TextLineID.carla00, copMessageList, objectManager);
		new TextMessage(carla, TextLineID.carla01_Date, TextLineID.carla01, copMessageList, objectManager);
		new TextMessage(copFriend, TextLineID.copFriend00_Date, TextLineID.copFriend00, copMessageList, objectManager);
		new TextMessage(carla, TextLineID.carla02_Date, TextLineID.carla02, copMessageList, objectManager);
		new TextMessage(copFriend, TextLineID.copFriend01_Date, TextLineID.copFriend01, copMessageList, objectManager);
		new TextMessage(carla, TextLineID.carla03_Date, TextLineID.carla03, copMessageList, objectManager);
		new TextMessage(carla, TextLineID.carla04_Date, TextLineID.carla04, copMessageList, objectManager);
		new TextMessage(copFriend, TextLineID.copFriend02_Date, TextLineID.copFriend02, copMessageList, objectManager);

		new TextMessage(playerContact, TextLineID.player00_Date, TextLineID.player00, playerMessageList, objectManager);
		new TextMessage(playerContact, TextLineID.player01_Date, TextLineID.player01, playerMessageList, objectManager);
		new TextMessage(playerContact, TextLineID.player03_Date, TextLineID.player03, playerMessageList, objectManager);
		new TextMessage(playerContact, TextLineID.player04_Date, TextLineID.player04, playerMessageList, objectManager);

		// The player's messages go to wifePhone and the cop set goes to copPhone, and both are
		// replaced on every build.
		wifePhone = new Phone(playerMessageList);
		copPhone = new Phone(copMessageList);
	}

	public void UpdateSelectedPhoneAllTextMessagesLanguages(Phone_Interactions selectedPhoneInteractions)
	{
		if (selectedPhoneInteractions.currentOpenMessage != null)
		{
			selectedPhoneInteractions.UpdateCurrentOpenMessageDisplay();
		}

		if (selectedPhoneInteractions.instantiatedMessagesList != null)
		{
			foreach (GameObject instantiatedMessage in selectedPhoneInteractions.instantiatedMessagesList)
			{
				foreach (TextMessage textMessage in selectedPhoneInteractions.currentPhone.textMessageList)
				{
					// Each preview is matched to a message by comparing its GameObject name with
					// the messageID enum name. The first match is refreshed and the search stops,
					// and a preview with no match is left as it was.
					if (textMessage.messageID.ToString() == instantiatedMessage.name)
					{
						selectedPhoneInteractions.SetPhoneMessagePreviewContents(instantiatedMessage, textMessage);
						break;
					}
				}
			}
		}
	}
}
