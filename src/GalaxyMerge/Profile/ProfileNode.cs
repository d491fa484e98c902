/*
 * Base for each saved profile section. T is the data class and T1 is the subclass itself, so each
 * subclass gets its own static instance and data. Data loads the section lazily from
 * ProfileManager or creates defaults, Reset replaces it with defaults, and Save hands it back to
 * ProfileManager.
 */
using System;
using GalaxyMerge.Tutorial;

namespace GalaxyMerge.Profile
{
    public abstract class ProfileNode<T, T1> where T : class, new() where T1 : ProfileNode<T, T1>, new()
    {
        /// <summary>
        /// Exists only to call GetDefaultData, which is an instance method.
        /// </summary>
        private static T1 _instance;
        private static T _data;
        
        public static T Data
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new T1();
                }

                if (_data == null)
                {
                    _data = ProfileManager.GetNode<T>();

                    if (_data == null)
                    {
                        _data = _instance.GetDefaultData();
                        UnityEngine.Debug.Log("Creating default node: " + typeof(T).Name);
                        // Defaults are stored right away, without the tutorial-step check that
                        // Save applies.
                        ProfileManager.SaveNode(_data);
                    }

                    return _data;
                }

                return _data;
            }
        }

        public static void Reset()
        {
            if (_instance == null)
            {
                _instance = new T1();
            }
            
            _data = _instance.GetDefaultData();
            Save();
        }

        public abstract T GetDefaultData();
        
        /// <summary>
        /// Returns -1 for unparsable text, and a negative count for a time in the future.
        /// </summary>
        public static float GetSecondsSince(string dateTime)
        {
            if (!DateTime.TryParse(dateTime, out var time))
            {
                return -1;
            }
            
            var diff = DateTime.Now - time;
            return (float)diff.TotalSeconds;
        }
        
        public static void Save()
        {
            // While the tutorial step is 7 or lower, changes stay in the static data and are not
            // stored in the profile map.
            if(TutorialData.Data.Step > 7)
            {
                ProfileManager.SaveNode(Data);
            }
        }
    }
}
