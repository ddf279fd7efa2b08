/*
 * Boot sequence run once from Start. Each step finishes before the next begins, and the MainMenu
 * scene loads only at the end. First it sets up asset bundles from StreamingAssets and loads the
 * game-constants JSON from a bundle into the sibling GameConstantsController. Then it checks
 * connectivity, starts analytics and waits for it, and initialises the social, config and
 * unlockables managers. Last, it fetches the constants config, falling back to Init if the fetch
 * fails. Two flags, one set by the unlockables setup and one by the constants fetch, gate the
 * scene load.
 */
using System.Collections;
using System.Collections.Generic;
using AssetBundles;
using UnityEngine;
using UnityEngine.Networking;
using QuadeRex;
using DG.Tweening;

namespace QuadeRex {

    /// <summary>
    /// The attribute guarantees the GameConstantsController that both loaders fetch with
    /// GetComponent on this object.
    /// </summary>
    [RequireComponent( typeof( GameConstantsController ) )]
    public class Preload : MonoBehaviour {

        GameConstantsController _GameConstantsController;

        IEnumerator Start() {
            yield return StartCoroutine(Initialize());
            yield return StartCoroutine(PreloadInfoLoader());
            yield return StartCoroutine(PreloadCallback());
            DoozyUI.SceneLoader.Instance.LoadSceneAsync((int)GameScenes.MainMenu);
        }

        protected IEnumerator Initialize() {

            AssetBundleManager.SetSourceAssetBundleURL(Application.streamingAssetsPath + "/");
            Debug.Log("path: " + Application.streamingAssetsPath);
            var init = AssetBundleManager.Initialize();

            // A null from Initialize means there is nothing to wait for.
            if (init != null) {
                yield return StartCoroutine(init);
            }
        }

        protected IEnumerator PreloadInfoLoader() {

            _GameConstantsController = GetComponent<GameConstantsController>();

            AssetBundleLoadAssetOperation _request = AssetBundleManager.LoadAssetAsync(_GameConstantsController.assetBundleContainerName, _GameConstantsController.jsonName, typeof(TextAsset));

            if (_request == null) {
                // Without a request, the bundled constants are neither loaded nor initialised
                // here, and the later steps still run.
                yield break;
            }

            yield return StartCoroutine(_request);

            _GameConstantsController.jsonConstants = _request.GetAsset<TextAsset>();
            _GameConstantsController.Init();

            // Waits one frame.
            yield return 0;
        }

        

        public IEnumerator PreloadCallback() {
            bool isready = false;
            bool isready2 = false;

            _GameConstantsController = GetComponent<GameConstantsController>();

            // Caps the frame rate at 42 frames per second from here on.
            Application.targetFrameRate = 42;

            // Runs first, so GameConstants.OnlineFeaturesOn is already set when analytics and
            // config start.
            yield return StartCoroutine (CheckAvailablity());

			// init analytics
            AnalyticsController.instance.StartSession();
            // Polls at each frame end until analytics reports ready; there is no timeout.
            do {
                yield return new WaitForEndOfFrame();
            } while(!AnalyticsController.instance.isReady);

            //init social
            SocialProfileManager.Instance.Init();

            // init config and unlockables
            ConfigManager.Instance.Init();
            UnlockablesController.Instance.Configure(()=> {
                isready2 = true;
            });

            // init gameconstants

            ConfigManager.Instance.GetConfig(_GameConstantsController.jsonName, ConfigManager.EXTENSION.TXT, (string configcontent) => {
                    // Success path: parses the fetched text into the constants.
                    isready = true;
                    _GameConstantsController.InitFromText(configcontent);
                }
                
                , () => {
                    // Failure path: falls back to Init, the same call made after the bundle load.
                    _GameConstantsController.Init();

                    isready = true;
                }

            );

            // Both flags must be set. If either callback never fires, loading stops here.
            yield return new WaitUntil(() => isready && isready2);
            Debug.Log("Finish time loading configs: " + Time.realtimeSinceStartup);
            yield return 0;
        }

        IEnumerator CheckAvailablity() {
            // Any request error, including the 10-second timeout, turns online features off;
            // otherwise they are on. The using block disposes the request.
            using (UnityWebRequest www = UnityWebRequest.Get("https://google.com")) {
                www.timeout = 10;
                yield return www.SendWebRequest();

                if(www.error != null) {
                    GameConstants.OnlineFeaturesOn = false;
                }
                else {
                    GameConstants.OnlineFeaturesOn = true;
                }
            }

            Debug.Log("OnlineFeaturesOn = " + GameConstants.OnlineFeaturesOn.ToString());
        }

    }

}
