/*
 * Keeps the whole save as one JSON object in PlayerPrefs: a map from each section's type name to
 * that section's JSON text. ProfileNode subclasses read through GetNode, which caches the
 * deserialized object, and write through SaveNode, which only updates memory. Nothing reaches
 * PlayerPrefs until Save runs. Sections are written with Newtonsoft JSON and read back with
 * Unity's JsonUtility, so a section's data survives a reload only in fields both serializers
 * handle.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using GalaxyMerge.Configs;
using GalaxyMerge.Managers;
using SwiftGoogleSheetParser;
using UnityEngine;

namespace GalaxyMerge.Profile
{
    [Serializable]
    public class ProfileData
    {
        public string Version;
        /// <summary>
        /// Keys are typeof(T).Name, which has no namespace or declaring type, so every container
        /// class needs a distinct short name such as BoosterDataContainer.
        /// </summary>
        public Dictionary<string, string> Dict = new Dictionary<string, string>();
    }

    public static class ProfileManager
    {
        /// <summary>
        /// Loaded from PlayerPrefs on first access to Data.
        /// </summary>
        private static ProfileData _data;
        private const string PREFS_SAVE_KEY = "key";

        /// <summary>
        /// Maps each type name to the live object handed out by GetNode. ProfileNode holds a
        /// reference to that same object.
        /// </summary>
        private static Dictionary<string, object> NodeDict = new Dictionary<string, object>();

        public static ProfileData Data
        {
            get
            {
                if (_data == null)
                {
                    _data = Load();
                }

                return _data;
            }
        }

        public static string GetJson()
        {
            return JsonConvert.SerializeObject(Data);
        }

        /// <summary>
        /// Each Reset replaces that section's data with its defaults. The section reaches the map
        /// only when the tutorial step is above 7, and Save then writes whatever the map holds.
        /// </summary>
        public static void DeleteAll()
        {
            ShopData.Reset();
            AircraftData.Reset();
            DailyLoginData.Reset();
            WaveData.Reset();
            BoosterData.Reset();
            UpgradeData.Reset();
            TotalGoldData.Reset();
            NotificationData.Reset();
            ManualFlightData.Reset();
            DamageBoosterData.Reset();

            // Set after ShopData.Reset, so the start gold from GlobalConfig replaces the default
            // gold; the node is stored again so that Save writes it.
            ShopData.Data.Gold = GlobalConfigManager.Main
                .StartGold;
            ShopData.Save();
                
            Save();
        }

        /// <summary>
        /// Serializes the full map, including section JSON stored earlier, and flushes PlayerPrefs.
        /// </summary>
        public static void Save()
        {
            var json = GetJson();

            PlayerPrefs.SetString(PREFS_SAVE_KEY, json);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Returns null when the type has never been stored; ProfileNode.Data answers that by
        /// creating defaults. Once a type is cached, every call returns the same object.
        /// </summary>
        public static T GetNode<T>() where T : class, new()
        {
            var typeName = typeof(T).Name;

            if (NodeDict.ContainsKey(typeName))
            {
                return NodeDict[typeName] as T;
            }

            if (Data.Dict.ContainsKey(typeName))
            {
                var result = DeserializeNode<T>(Data.Dict[typeName]);
                NodeDict.Add(typeName, result);
                return result;
            }
            
            return null;
        }

        private static string SerializeNode(object node)
        {
            return JsonConvert.SerializeObject(node);
        }

        private static T DeserializeNode<T>(string json)
        {
            return JsonUtility.FromJson<T>(json);
        }

        /// <summary>
        /// Replaces both the cached object and the stored JSON for the type. The JSON is a
        /// snapshot, so later changes to the object reach the map only through another SaveNode.
        /// </summary>
        public static void SaveNode<T>(T node) where T : class, new()
        {
            var typeName = typeof(T).Name;

            var json = SerializeNode(node);

            if (NodeDict.ContainsKey(typeName))
            {
                NodeDict[typeName] = node;
            }
            else
            {
                NodeDict.Add(typeName, node);
            }
            
            if (Data.Dict.ContainsKey(typeName))
            {
                Data.Dict[typeName] = json;
            }
            else
            {
                Data.Dict.Add(typeName, json);
            }
        }

        /// <summary>
        /// With no saved key, it starts from an empty map, so every section falls back to its
        /// defaults.
        /// </summary>
        public static ProfileData Load()
        {
            if (PlayerPrefs.HasKey(PREFS_SAVE_KEY))
            {
                Debug.Log(PlayerPrefs.GetString(PREFS_SAVE_KEY));
                return JsonConvert.DeserializeObject<ProfileData>(PlayerPrefs.GetString(PREFS_SAVE_KEY));
            }
            else
            {
                return new ProfileData();
            }
        }
    }
}
