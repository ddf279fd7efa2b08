/*
 * Persistent root object that instantiates the assigned player, analytics, ad and music prefabs as
 * its children. It also gates Time.timeScale changes on allowTimeOverride and uploads debug text
 * to Firebase Storage.
 */
using UnityEngine;
using System;
using QuadeRex;
using System.Text;
using Firebase.Storage;
using Firebase.Extensions;

namespace QuadeRex
{
  public class GameManager : GenericSingleton<GameManager>
  {

    public Transform playerManagerRef;
    public Transform analyticsManagerRef;
    public Transform adManagerRef;
    public Transform musicPlayer;
    public Transform musicPlayerWeb;

    // Used by PauseController to override timescale during onPause events to prevent any unexpected game pauses
    [HideInInspector] public bool allowTimeOverride = true;

    private Transform myTransform;
    
    public override void Awake()
    {
      base.Awake();

      // Keeping this object across scene loads also keeps the child managers instantiated under
      // it.
      DontDestroyOnLoad(this);

      myTransform = transform;

      if (playerManagerRef)
      {
        Transform trans = Instantiate(playerManagerRef);
        trans.parent = myTransform;
        // Restores the prefab's name in place of the "(Clone)" suffix that Instantiate adds.
        trans.name = playerManagerRef.name;
      }

      if(analyticsManagerRef)
        {
            Transform trans = Instantiate(analyticsManagerRef);
            trans.parent = myTransform;
            trans.name = analyticsManagerRef.name;
        }

        if (adManagerRef)
        {
            Transform trans = Instantiate(adManagerRef);
            trans.parent = myTransform;
            trans.name = adManagerRef.name;
        }       

        if (musicPlayer)
        {
            Transform trans = Instantiate(musicPlayer);
            trans.parent = myTransform;
            trans.name = musicPlayer.name;
        }
    }


    private void OnApplicationFocus(bool hasFocus)
    {
    }

    public void PauseGame(bool pause)
    {
      // While PauseController holds a pause, allowTimeOverride is false and this call changes
      // nothing.
      if (allowTimeOverride)
        Time.timeScale = pause ? 0f : 1f;
    }

    public void UploadDebugText(string text)
    {
      StorageReference storageRef = FirebaseStorage.DefaultInstance.RootReference;
      // The local time string becomes part of the object name, so its format follows the device
      // culture.
      StorageReference fileRef = storageRef.Child("logs/debuglog_" + System.DateTime.Now.ToString() + ".txt");

      // ASCII encoding turns any non-ASCII character into '?'.
      byte[] data = Encoding.ASCII.GetBytes(text);
      var raw_bytes = fileRef.PutBytesAsync(data);
      // ContinueWith, unlike ContinueWithOnMainThread, may run the callback off Unity's main
      // thread.
      raw_bytes.ContinueWith((task) =>
      {
        if (task.IsFaulted || task.IsCanceled)
        {
          Debug.Log(task.Exception.ToString());
          // Uh-oh, an error occurred!
        }
        else
        {
          // Metadata contains file metadata such as size, content-type, and download URL.
          Firebase.Storage.StorageMetadata metadata = task.Result;
          string download_url = metadata.Path;
          Debug.Log("Finished uploading...");
          Debug.Log("download url = " + download_url);
        }
      });
    }
  }
}
