/*
 * Fetches a named text config from Firebase Storage. GetConfig resolves the object's download URL,
 * then DownloadConfig runs FetchConfig on the singleton to download it with UnityWebRequest. Init
 * must run first when online features are on, because GetConfig uses the storage instance that
 * Init sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Firebase.Extensions;
using Firebase.Storage;
using UnityEngine;
using UnityEngine.Networking;
using QuadeRex;

namespace QuadeRex
{
public class ConfigManager : GenericSingleton<ConfigManager>
{
  public SocialSettings SocialSettings;

  private FirebaseStorage _storage;
  private StorageReference _storageRef;

  public override void Awake()
  {
    base.Awake();

  }

  public void Init()
  {
    if (!GameConstants.OnlineFeaturesOn)
      return;
    _storage = FirebaseStorage.DefaultInstance;
  }

  public enum EXTENSION
  {
    TXT, JSON, NO
  };

  public void GetConfig(string name, EXTENSION e = EXTENSION.TXT, Action<string> callback = null, Action errorcallback = null)
    {
        // Offline mode and the Windows and macOS editors skip the fetch and report failure through
        // errorcallback.
        if (GameConstants.OnlineFeaturesOn == false || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            errorcallback?.Invoke();
            return;
        }
        // The extension becomes the lowercased enum name, so "rules" with JSON fetches
        // "rules.json"; NO fetches the bare name.
        _storageRef = _storage.GetReference(name + (e == EXTENSION.NO ? "" : "." + e.ToString().ToLower()));

        // The continuation runs on the main thread, where the download coroutine can start.
        _storageRef.GetDownloadUrlAsync().ContinueWithOnMainThread((task) => {
            // Exceptions and cancellation go to errorcallback, and only a completed lookup goes on
            // to the download.
            if (task.Exception != null)
            {
                Debug.Log(task.Exception);
                errorcallback?.Invoke();
            }
            else if (!task.IsFaulted && !task.IsCanceled)
            {
                Debug.Log("Download URL: " + task.Result);
                DownloadConfig(task.Result.AbsoluteUri, callback);
            }
            else
            {
                Debug.Log(task.Exception);
                Debug.Log("error: " + task.Status);
                errorcallback?.Invoke();
            }

        });// end of ContinueWith()
  }

  /// <summary>
  /// Once the URL is known, failures no longer reach errorcallback: callback receives null on a
  /// network or HTTP error and the response text otherwise.
  /// </summary>
  private IEnumerator FetchConfig(string url, Action<string> callback)
  {
    using (var www = UnityWebRequest.Get(url))
    {
      // Seconds before the request is abandoned and reported as a network error.
      www.timeout = 10;
      yield return www.SendWebRequest();
      if (www.isNetworkError || www.isHttpError)
      {
        Debug.Log("Error: " + www.error);
        callback(null);
      }
      else
      {
        Debug.Log("Success fetching from :" + url);
        callback(www.downloadHandler.text);
      }
    }
  }

  /// <summary>
  /// Static so the main-thread continuation can call it. The coroutine runs on Instance, and
  /// without one nothing is fetched.
  /// </summary>
  public static void DownloadConfig(string url, Action<string> callback)
  {
    if (Instance != null)
    {
      Instance.StartCoroutine(Instance.FetchConfig(url, callback));
    }
    else
    {
      Debug.LogErrorFormat("ConfigReader.GetConfig called for config {0} without valid ConfigReader instance", url);
    }
  }

}
}
