/*
 * Exposes one lazily created tutorial-progress settings object, built on the generic
 * persistent-settings base class, and gives that base the file name it asks for.
 */
using UnityEngine;
using mastermind.core.util;

namespace Assets.scripts.mastermind.hol.tutorial
{
    public class TutorialProgressSettings : PersistentSettings<TutorialSettings>
    {
        static TutorialProgressSettings _instance;

        public TutorialProgressSettings()
        {
        }

        public static TutorialProgressSettings Instance
        {
            get
            {
                // The first access creates the object and later accesses reuse it.
                if (_instance == null)
                {
                    _instance = new TutorialProgressSettings(); 
                }
                return _instance;
            }
        }

        public override string PersistentSettingsFilename()
        {
            // A constant name, so every instance reports the same file.
            return "tutorial_progress.json";
        }
    }
}
