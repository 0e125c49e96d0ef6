using UnityEngine;

namespace EVDAFEN
{
    /// <summary>
    /// Base of the data catalogues: the one asset of T, loaded on first use from the resource named
    /// after the type (Resources/&lt;TypeName&gt;), after which PostLoad runs once.
    /// </summary>
    public abstract class ScriptableDatabase<T> : ScriptableObject where T : ScriptableDatabase<T>
    {
        private static T _instance;

        static ScriptableDatabase()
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
                    _instance = (T)Resources.Load(typeof(T).Name, typeof(T));
                    if (_instance == null)
                    {
                        Debug.LogError("No database asset " + typeof(T).Name);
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
