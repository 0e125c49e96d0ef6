using UnityEngine;

namespace EVDAFEN
{
    /// <summary>
    /// Base of the branding asset, which names the game's own assets and data; loaded on first use
    /// from Resources/Branding.
    /// </summary>
    public abstract class BrandingManifest<T> : ScriptableObject where T : BrandingManifest<T>
    {
        private static T _instance;

        static BrandingManifest()
        {
            // A fresh run of the program loads the asset again.
            Engine.Resetting += () => _instance = null;
        }

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = (T)Resources.Load("Branding", typeof(T));
                    if (_instance == null)
                    {
                        Debug.LogError("No branding asset");
                        return null;
                    }
                    _instance.PostLoad();
                }
                return _instance;
            }
        }

        protected virtual void PostLoad()
        {
        }
    }
}
