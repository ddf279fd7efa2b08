/*
 * Routes key-value storage either to Unity's PlayerPrefs or, when _canUsePlayerPrefs is false, to
 * three in-memory dictionaries that last only for the session. Setters always write the
 * dictionaries as well. Getters and HasKey read them only in session mode, where Save does
 * nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QuadeRex
{
public class PlayerPrefsManager : MonoBehaviour
{
    /// <summary>
    /// Starts true, which sends every call to PlayerPrefs.
    /// </summary>
    private static bool _canUsePlayerPrefs = true;
    public static bool Ready = false;

    /// <summary>
    /// One dictionary per type, so the same key can hold an int, a float and a string at once;
    /// HasKey checks all three.
    /// </summary>
    private static Dictionary<string, int> _sessionIntPrefs = new();
    private static Dictionary<string, float> _sessionFloatPrefs = new();
    private static Dictionary<string, string> _sessionStringPrefs = new();
    
    public static void Save()
    {
        if(!_canUsePlayerPrefs)
        {
            return;
        }
        
        PlayerPrefs.Save();
    }

    public static bool HasKey(string key)
    {
        if(_canUsePlayerPrefs)
        {
            return PlayerPrefs.HasKey(key);
        }
        else
        {
            return _sessionIntPrefs.ContainsKey(key) || _sessionFloatPrefs.ContainsKey(key) || _sessionStringPrefs.ContainsKey(key);
        }
    }

    public static void SetInt(string key, int value)
    {
        if (_canUsePlayerPrefs)
        {
            PlayerPrefs.SetInt(key, value);
        }

        // Mirrored even when PlayerPrefs is used, so values set this session stay readable if
        // session mode is taken.
        if(_sessionIntPrefs.ContainsKey(key))
        {
            _sessionIntPrefs[key] = value;
        }
        else
        {
            _sessionIntPrefs.Add(key, value);
        }
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        if (_canUsePlayerPrefs)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }
        else
        {
            if (_sessionIntPrefs.ContainsKey(key))
            {
                return _sessionIntPrefs[key];
            }
            // A miss stores the default, so HasKey then reports the key and later reads return
            // that first default: GetInt("x", 5) then GetInt("x", 7) gives 5 both times.
            _sessionIntPrefs.Add(key, defaultValue);
            return defaultValue;
        }
    }

    public static void SetFloat(string key, float value)
    {
        if (_canUsePlayerPrefs)
        {
            PlayerPrefs.SetFloat(key, value);
        }

        if (_sessionFloatPrefs.ContainsKey(key))
        {
            _sessionFloatPrefs[key] = value;
        }
        else
        {
            _sessionFloatPrefs.Add(key, value);
        }
    }

    public static float GetFloat(string key, float defaultValue = 0.0f)
    {
        if (_canUsePlayerPrefs)
        {
            return PlayerPrefs.GetFloat(key, defaultValue);
        }
        else
        {
            if (_sessionFloatPrefs.ContainsKey(key))
            {
                return _sessionFloatPrefs[key];
            }
            _sessionFloatPrefs.Add(key, defaultValue);
            return defaultValue;
        }
    }

    public static void SetString(string key, string value)
    {
        if (_canUsePlayerPrefs)
        {
            PlayerPrefs.SetString(key, value);
        }

        if (_sessionStringPrefs.ContainsKey(key))
        {
            _sessionStringPrefs[key] = value;
        }
        else
        {
            _sessionStringPrefs.Add(key, value);
        }
    }

    public static string GetString(string key, string defaultValue = "")
    {
        if (_canUsePlayerPrefs)
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }
        else
        {
            if (_sessionStringPrefs.ContainsKey(key))
            {
                return _sessionStringPrefs[key];
            }
            // Same store-on-miss rule as GetInt.
            _sessionStringPrefs.Add(key, defaultValue);
            return defaultValue;
        }
    }

}
}
