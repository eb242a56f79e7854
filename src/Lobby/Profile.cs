/*
 * Keeps the player's profile level as a scene singleton, reading it from PlayerPrefs on Awake and
 * writing it back through SetProfileLevel. NextProfile only reports the following level and
 * changes nothing.
 */
using Games.Lobby;
using System;
using System.Linq;
using UnityEngine;

namespace Games.Lobby
{
    public class Profile : MonoBehaviour
    {
        public static Profile instance;

        public ProfileLevel profileLevel;
        public string userName;
        public const string profileLevelCasualBox = "ProfileLevelCasualBox";

        private void Awake()
        {
            instance = this;
            LoadProfile();
        }

        public void LoadProfile()
        {
            // An unset key reads as 0, which gives the enum value whose underlying number is 0.
            int index = PlayerPrefs.GetInt(profileLevelCasualBox);
            profileLevel =(ProfileLevel) Enum.ToObject(typeof(ProfileLevel), index);
        }

        public ProfileLevel NextProfile()
        {
            int number = (int)profileLevel;
            // The highest defined underlying value; at that value TALENTED is returned instead of
            // stepping past the last level.
            int maxNumber = (int)Enum.GetValues(typeof(ProfileLevel)).Cast<ProfileLevel>().Max();
            if (number == maxNumber)
            {
                Debug.Log("MaxLevel");
                return ProfileLevel.TALENTED;
            }

            return (ProfileLevel)Enum.ToObject(typeof(ProfileLevel), (int)profileLevel + 1);
        }

        public void SetProfileLevel(ProfileLevel level)
        {
            profileLevel = level;
            PlayerPrefs.SetInt(profileLevelCasualBox, (int)profileLevel);
        }
    }
}
