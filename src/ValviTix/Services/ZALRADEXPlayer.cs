using System;
using Newtonsoft.Json;
using UnityEngine;

namespace ValviTix.Services
{
    /// <summary>
    /// The local player, kept across runs in PlayerPrefs, and the entity sent to PuzzleBank. It is
    /// registered online once PuzzleBank has given it an Id.
    /// </summary>
    public class ZALRADEXPlayer
    {
        private const string PlayerSettingKey = "ZALRADEXPlayer";
        private static ZALRADEXPlayer sharedInstance;

        public string Id { get; set; }

        public string gamertag { get; set; }

        public string Name { get; set; }

        public string Password { get; set; }

        public string secretcode { get; set; }

        public DateTime LastActiveDate { get; set; }

        /// <summary>
        /// The saved player, or null when there is none.
        /// </summary>
        public static ZALRADEXPlayer SharedInstance
        {
            get
            {
                if (sharedInstance == null && PlayerPrefs.HasKey(PlayerSettingKey))
                {
                    sharedInstance = JsonConvert.DeserializeObject<ZALRADEXPlayer>(PlayerPrefs.GetString(PlayerSettingKey));
                }
                return sharedInstance;
            }
        }

        public static ZALRADEXPlayer CreateNewPlayer()
        {
            string tag = GetDefaultGamerTag();
            sharedInstance = new ZALRADEXPlayer() { gamertag = tag, Name = tag, Password = GetRandomPassCode(), LastActiveDate = DateTime.UtcNow };
            return sharedInstance;
        }

        /// <summary>
        /// Forgets the saved player: the local player is then a new unregistered one, not saved.
        /// </summary>
        public static void DeletePlayerData()
        {
            PlayerPrefs.DeleteKey(PlayerSettingKey);
            PlayerPrefs.Save();
            CreateNewPlayer();
        }

        public static string GetDefaultGamerTag()
        {
            return "Player" + UnityEngine.Random.Range(1000, 10000);
        }

        public static string GetRandomPassCode()
        {
            return UnityEngine.Random.Range(0, 10000).ToString("0000");
        }

        public bool IsRegisteredOnline()
        {
            return !string.IsNullOrEmpty(Id);
        }

        public void Save()
        {
            sharedInstance = this;
            PlayerPrefs.SetString(PlayerSettingKey, JsonConvert.SerializeObject(this));
            PlayerPrefs.Save();
        }

        public void CopyDataFrom(ZALRADEXPlayer player)
        {
            Id = player.Id;
            gamertag = player.gamertag;
            Name = player.Name ?? player.gamertag;
            Password = player.Password;
            secretcode = player.secretcode;
            LastActiveDate = player.LastActiveDate;
        }
    }
}
