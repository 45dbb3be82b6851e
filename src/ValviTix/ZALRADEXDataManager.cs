/*
 * Holds a lazily created shared instance and two static helpers that convert values to and from
 * JSON with Json.NET; GameManager uses them for setting types it does not map to PlayerPrefs
 * primitives.
 */
using System;
using UnityEngine;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ValviTix
{
    public class ZALRADEXDataManager
    {
        private static ZALRADEXDataManager _instance;
        private static object _syncRoot = new System.Object();

        public ZALRADEXDataManager()
        {

        }

        public static ZALRADEXDataManager Instance 
        {
            get
            {
                if (_instance == null)
                {
                    lock (_syncRoot)
                    {
                        // This second check inside the lock stops a thread that waited on the lock
                        // from replacing an instance another thread has just created.
                        if (_instance == null)
                        {
                            _instance = new ZALRADEXDataManager();
                        }
                    }
                }
                return _instance;
            }
        }
        public static string ToJsonString<T>(T data)
        {
            return JsonConvert.SerializeObject(data);
        }
        public static T FromJsonString<T>(string jsonString)
        {
            return JsonConvert.DeserializeObject<T>(jsonString);
        }
    }
}
