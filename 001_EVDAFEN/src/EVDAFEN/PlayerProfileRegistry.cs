using EVDAFEN.JSON;
using UnityEngine;

namespace EVDAFEN
{
    /// <summary>
    /// Holds the player's profile: loaded from the persistent store on first use (a new profile
    /// when none is saved), so it is ready before any scene object reads it, and saved back on
    /// SaveProfiles.
    /// </summary>
    public class PlayerProfileRegistry
    {
        private const string StorageKey = "profile";

        private static PlayerProfileRegistry _instance;

        static PlayerProfileRegistry()
        {
            // A fresh run of the program loads the profile again.
            Engine.Resetting += () => _instance = null;
        }

        public static PlayerProfileRegistry Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PlayerProfileRegistry();
                    _instance.LoadProfiles();
                }
                return _instance;
            }
        }

        public PlayerProfile ActiveProfile { get; private set; }

        private void LoadProfiles()
        {
            ActiveProfile = new PlayerProfile();

            string saved;
            if (uFuga.Storage.persistent.GetAll().TryGetValue(StorageKey, out saved))
            {
                ActiveProfile.Deserialize(JValue.Decode(saved));
            }
            ActiveProfile.GameplaySettings.Update();
        }

        /// <summary>
        /// Also brings the gameplay settings up to date, since a save follows every upgrade bought.
        /// </summary>
        public void SaveProfiles()
        {
            uFuga.Storage.persistent.Set(StorageKey, ActiveProfile.Serialize().Encode(), true);
            uFuga.Storage.persistent.Save();
            ActiveProfile.GameplaySettings.Update();
        }
    }
}
