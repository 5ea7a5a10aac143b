/*
 * Declares four [Serializable] classes made only of public fields, so Unity's serializer can read
 * and write them by field name. Descdata nests an Emoji, which has no fields, and none of the
 * classes has methods or logic.
 */
using System;
using UnityEngine;

namespace EasyFeedback.APIs
{
    [Serializable]
    public class Badges
    {
        public int votes;
        public bool viewingMemberVoted;
        public bool subscribed;
        public string fogbugz;
        public int checkItems;
        public int checkItemsChecked;
        public int comments;
        public int attachments;
        public bool description;
        public string due;
        public bool dueComplete;
    }

    [Serializable]
    public class Descdata
    { 
        public Emoji emoji;
        
    }


    [Serializable]
    public class Emoji
    {

    }

    [Serializable]
    public class CardLabel
    {

        public string id;
        public string idBoard;
        public string name;
        public string color;
        public int uses;

    }

}
