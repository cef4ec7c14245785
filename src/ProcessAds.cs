/*
 * Connects several ad networks and a gameplay recorder to the game through static helpers. Awake
 * starts the RevMob session and Unity Ads, then sets up Everyplay with recording limits when the
 * device supports recording. The Load methods cache Chartboost ads or create RevMob ones. The Show
 * methods try the providers in a fixed order and fall through to the next one when a provider has
 * nothing ready. Completion callbacks from Chartboost, Unity Ads, RevMob and a survey handler all
 * set the shared static rewardedVideoCompleted flag, and ShowRewardedVideo clears it first. The
 * Everyplay helpers start, pause, resume and stop a recording, tagging it with difficulty and
 * elapsed time.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.Advertisements;
using ChartboostSDK;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class ProcessAds : MonoBehaviour, IRevMobListener
{
    #region revMOb
    /// <summary>
    /// Public so other code can poll it after calling ShowRewardedVideo. It is set true by the
    /// provider completion callbacks and reset to false each time ShowRewardedVideo runs.
    /// </summary>
    public static bool rewardedVideoCompleted = false;

    /// <summary>
    /// Maps a platform name to a RevMob app id, and is passed whole to RevMob.Start in
    /// AdInitialize.
    /// </summary>
    private static readonly Dictionary<string, string> REVMOB_APP_IDS = new Dictionary<string, string>
    {
        {"Android", "YOUR_REVMOB_ANDROID_APP_ID"},
        {"IOS", "YOUR_REVMOB_IOS_APP_ID"}
    };

    /// <summary>
    /// The session comes from AdInitialize. The Load methods skip creating RevMob ads while it is
    /// null.
    /// </summary>
    private static RevMob revmob;
    /// <summary>
    /// These three handles stay null until the matching Load method creates them. The Show methods
    /// treat null as "RevMob has nothing to show".
    /// </summary>
    private static RevMobFullscreen revmobRewardedVideo;
    private static RevMobFullscreen revmobFullScreen;
    private static RevMobFullscreen revmobVideo;
    #endregion

    #region ssupersonic
    private static bool ssRewardedAvailable = false;
    public static string pollAppId;
    public static string uAdsAppId;
    #endregion

    void Awake()
    {
        // Ads are initialized before the Everyplay setup, and run whether or not recording is
        // supported.
        AdInitialize();

        if (Everyplay.IsRecordingSupported())
        {
            Everyplay.Initialize();
            Everyplay.SetDisableSingleCoreDevices(true);
            Everyplay.SetLowMemoryDevice(true);
            // Caps each recording at one minute and asks Everyplay to skip single-core devices and
            // treat the device as low on memory.
            Everyplay.SetMaxRecordingMinutesLength(1);
        }
    }

    void Start()
    {

        // map the device id
        string user_id = SystemInfo.deviceUniqueIdentifier;

        // optional: set a publisher user ID
        string supersonicUserID = "YOUR_SUPERSONIC_USER_ID";

 
    }


    void OnEnable()
    {
        // The handler is static, so subscribing here and unsubscribing in OnDisable keeps one
        // subscription per enabled instance. Without the unsubscribe, re-enabling would add the
        // handler again and each completion would fire it twice.
        Chartboost.didCompleteRewardedVideo += cbDidCompleteRewardedVideo;
    }

    void OnDisable()
    {
        Chartboost.didCompleteRewardedVideo -= cbDidCompleteRewardedVideo;
    }

    private static void AdInitialize()
    {
        pollAppId = "YOUR_POLLFISH_APP_ID";
        uAdsAppId = "YOUR_UNITY_ADS_GAME_ID";

        // The returned session is kept in the static field that LoadRewardedVideo, LoadVideo and
        // LoadFullScreen check before creating RevMob ads.
        revmob = RevMob.Start(REVMOB_APP_IDS, "GameManager");


        //initialize unity ads
        if (Advertisement.isSupported)
        {
            Advertisement.allowPrecache = true;
            // The second argument turns off Unity Ads test mode. allowPrecache lets ads download
            // before they are asked for.
            Advertisement.Initialize(uAdsAppId, false);
        }
        else
        {
            Debug.Log("Platform not supported");
        }

    }

    void Update()
    {
        // If we receive a back button press
        if (Input.GetKeyDown(KeyCode.Escape))
        {
        }
    }

    /// <summary>
    /// A completed survey counts as a finished rewarded video. Unlike the other completion
    /// handlers, it does not start loading the next rewarded ad.
    /// </summary>
    public void pfSurveyCompleted(String str)
    {
        rewardedVideoCompleted = true;
    }

    /// <summary>
    /// The location and reward amount are ignored. Completion only sets the flag and prepares the
    /// next rewarded ad.
    /// </summary>
    public static void cbDidCompleteRewardedVideo(CBLocation location, int reward)
    {
        rewardedVideoCompleted = true;
        LoadRewardedVideo();
    }

    public static bool uAdsIsReady(string zone = null)
    {
        if (string.IsNullOrEmpty(zone))
        {
            // An empty zone is turned into null so Unity Ads uses its default placement. For
            // example, "" becomes null, and the warning below then prints "default".
            zone = null;
        }

        return Advertisement.isReady(zone);
    }

    /// <summary>
    /// Returns false without showing anything when the zone is not ready. Otherwise it returns true
    /// as soon as Show is called, before the outcome is known. The outcome arrives later in
    /// uAdsHandleShowResult.
    /// </summary>
    public static bool uAdsShowAd(string zone = null, bool pauseGameDuringAd = true)
    {
        if (string.IsNullOrEmpty(zone))
        {
            zone = null;
        }

        if (!Advertisement.isReady(zone))
        {
            Debug.LogWarning(string.Format("The ad placement zone ({0}) is not ready. Unable to show ad.", (zone == null ? "default" : zone)));
            return false;
        }
        ShowOptions options = new ShowOptions();
        options.pause = pauseGameDuringAd;
        options.resultCallback = uAdsHandleShowResult;
        Advertisement.Show(zone, options);
        return true;
    }

    public static void uAdsHandleShowResult(ShowResult result)
    {
        // Only Finished grants the reward. Skipped and Failed leave the flag as ShowRewardedVideo
        // set it, which is false. Every outcome still reloads below.
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                rewardedVideoCompleted = true;
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }

        LoadRewardedVideo();
    }

    public static void LoadRewardedVideo()
    {
        // Chartboost is preferred. A RevMob rewarded video is created only once Chartboost already
        // has one cached, and only once per session, since the handle is never reset. For example,
        // the first call caches Chartboost, and a later call, after the cache fills, creates the
        // RevMob video.
        if (!Chartboost.hasRewardedVideo(CBLocation.Default))
        {
            Chartboost.cacheRewardedVideo(CBLocation.Default);
        }
        else if (revmob != null && revmobRewardedVideo == null)
        {
            revmobRewardedVideo = revmob.CreateRewardedVideo();
        }
    }

    public static bool ShowRewardedVideo()
    {
        // Cleared before showing, so a completion left over from an earlier ad cannot grant a
        // reward for this one. Providers are tried in the order Chartboost, Unity Ads, RevMob. The
        // method returns true when one of them was asked to show, and false when none had an ad.
        rewardedVideoCompleted = false;
        if (Chartboost.hasRewardedVideo(CBLocation.Default))
        {
            Chartboost.showRewardedVideo(CBLocation.Default);
        }
        else if (uAdsIsReady())
        {

            uAdsShowAd(pauseGameDuringAd: true);
        }
        else if (revmobRewardedVideo != null)
        {
            revmobRewardedVideo.ShowRewardedVideo();
        }
        else
        {
            return false;
        }
        return true;
    }


    public static void LoadVideo()
    {

        // Works like LoadRewardedVideo, using the Chartboost interstitial and a RevMob video. This
        // interstitial cache is shared with LoadFullScreen.
        if (!Chartboost.hasInterstitial(CBLocation.Default))
        {
            Chartboost.cacheInterstitial(CBLocation.Default);
        }
        else if (revmob != null && revmobVideo == null)
        {
            revmobVideo = revmob.CreateVideo();
        }
    }

    public static void showVideo()
    {   
        // Tries Unity Ads before Chartboost, which is the reverse of ShowFullScreen. When no
        // provider is ready, nothing is shown.
        if (uAdsIsReady())
        {

            uAdsShowAd(pauseGameDuringAd: true);
        }
        else if (Chartboost.hasInterstitial(CBLocation.Default))
        {
            Chartboost.showInterstitial(CBLocation.Default);
        }
        else if (revmobVideo != null)
        {
            revmobVideo.ShowVideo();
        }
        else
        {
        }
    }

    // FUllscreens

    public static void LoadFullScreen()
    {
        // Caches the same Chartboost interstitial as LoadVideo. If either method caches it, the
        // other moves on to creating its RevMob ad.
        if (!Chartboost.hasInterstitial(CBLocation.Default))
        {
            Chartboost.cacheInterstitial(CBLocation.Default);
        }
        else if (revmob != null && revmobFullScreen == null)
        {
            revmobFullScreen = revmob.CreateFullscreen();
        }
    }

    public static void ShowFullScreen()
    {
        // Tries Chartboost first, then Unity Ads, then RevMob. It shows nothing if none of them is
        // available.
        if (Chartboost.hasInterstitial(CBLocation.Default))
        {
            Chartboost.showInterstitial(CBLocation.Default);
        }
        else if (uAdsIsReady())
        {

            uAdsShowAd(pauseGameDuringAd: true);
        }
        else if (revmobFullScreen != null)
        {
            revmobFullScreen.Show();
        }
        else
        {

        }
    }

    public void SessionIsStarted()
    {
        Debug.Log("Session started.");
    }



    public void RewardedVideoLoaded(string revMobAdType)
    {
        Debug.Log("RewardedVideoLoaded.");
    }

    public void RewardedVideoNotCompletelyLoaded(string revMobAdType)
    {
        Debug.Log("RewardedVideoNotCompletelyLoaded.");
    }

    public void RewardedVideoStarted(string revMobAdType)
    {
        Debug.Log("RewardedVideoStarted.");
    }

    public void RewardedVideoFinished(string revMobAdType)
    {
        Debug.Log("RewardedVideoFinished.");
    }

    public void RewardedVideoCompleted(string revMobAdType)
    {
        Debug.Log("RewardedVideoCompleted.");
        // Only this overload, the one that takes the ad type, grants the reward and reloads. The
        // parameterless overload below just logs.
        rewardedVideoCompleted = true;
        LoadRewardedVideo();
    }

    public void RewardedPreRollDisplayed(string revMobAdType)
    {
        Debug.Log("RewardedPreRollDisplayed.");
    }


    public void RewardedVideoLoaded()
    {
        Debug.Log("RewardedVideoLoaded.");
    }

    public void RewardedVideoNotCompletelyLoaded()
    {
        Debug.Log("RewardedVideoNotCompletelyLoaded.");
    }

    public void RewardedVideoStarted()
    {
        Debug.Log("RewardedVideoStarted.");
    }

    public void RewardedVideoFinished()
    {
        Debug.Log("RewardedVideoFinished.");
    }

    public void RewardedVideoCompleted()
    {
        Debug.Log("RewardedVideoCompleted.");
    }

    public void RewardedPreRollDisplayed()
    {
        Debug.Log("RewardedPreRollDisplayed.");
    }

    public void VideoLoaded(string revMobAdType)
    {
        Debug.Log("VideoLoaded.");
    }


    public void VideoLoaded()
    {
        Debug.Log("VideoLoaded.");
    }


    public void VideoNotCompletelyLoaded(string revMobAdType)
    {
        Debug.Log("VideoNotCompletelyLoaded.");

    }



    public void VideoNotCompletelyLoaded()
    {
        Debug.Log("VideoNotCompletelyLoaded.");
    }


    public void VideoStarted(string revMobAdType)
    {
        Debug.Log("VideoStarted.");

    }



    public void VideoStarted()
    {
        Debug.Log("VideoStarted.");
    }


    public void VideoFinished(string revMobAdType)
    {
        Debug.Log("VideoFinished.");

    }



    public void VideoFinished()
    {
        Debug.Log("VideoFinished.");
    }

    public void SessionNotStarted(string revMobAdType)
    {
        Debug.Log("Session not started.");
    }



    public void AdDidReceive(string revMobAdType)
    {
        Debug.Log("Ad did receive.");

    }

    public void AdDidFail(string revMobAdType)
    {
        Debug.Log("Ad did fail.");

    }

    public void AdDisplayed(string revMobAdType)
    {
        Debug.Log("Ad displayed.");

    }

    public void UserClickedInTheAd(string revMobAdType)
    {
        Debug.Log("Ad clicked.");
    }

    public void UserClosedTheAd(string revMobAdType)
    {
        Debug.Log("Ad closed.");
    }

    public void InstallDidReceive(string message)
    {
        Debug.Log("Install received");
    }

    public void InstallDidFail(string message)
    {
        Debug.Log("Install not received");
    }

    public void EulaIsShown()
    {
        Debug.Log("Eula is displayed");
    }

    public void EulaAccepted()
    {
        Debug.Log("Eula was accepted");
    }

    public void EulaRejected()
    {
        Debug.Log("Eula was rejected");
    }


    public static void startEveryplay()
    {
        if (Everyplay.IsRecordingSupported() && !Everyplay.IsRecording())
        {
            Everyplay.StartRecording();
        }
    }

    public static void stopEveryplay()
    {

        // Reads the key with its stored spelling. GetInt returns 0 when the key is absent, and 0
        // falls to the else branch, so the default label is HARD. The mapping is 2 to EASY and 1
        // to MEDIUM.
        int key = PlayerPrefs.GetInt("DIFICULTY");

        // A paused recording is stopped too, so a recording paused by pauseEveryplay still gets
        // its metadata.
        if (Everyplay.IsRecording() || Everyplay.IsPaused())
        {

            if (key == 2)
            {
                Everyplay.SetMetadata("DIFFICULTY", "EASY");
            }
            else if (key == 1)
            {
                Everyplay.SetMetadata("DIFFICULTY", "MEDIUM");
            }
            else
            {
                Everyplay.SetMetadata("DIFFICULTY", "HARD");
            }

            // Metadata is set before StopRecording so it is attached to this recording.
            Everyplay.SetMetadata("elapsedTime", GameManager.ElapsedTime);
            Everyplay.StopRecording();
        }
    }

    public static void showEveryPlayModal()
    {
        // Ends and tags any active or paused recording before the sharing modal opens.
        stopEveryplay();
        Everyplay.ShowSharingModal();
    }

    public static void pauseEveryplay()
    {
        // Only an active recording is paused. A missing or already paused recording is left as it
        // is.
        if (Everyplay.IsRecording())
        {
            Everyplay.PauseRecording();
        }
    }

    public static void resumeEveryPlay()
    {
        // Resumes only a paused recording, which pairs with pauseEveryplay.
        if (Everyplay.IsPaused())
        {
            Everyplay.ResumeRecording();
        }
    }


}
