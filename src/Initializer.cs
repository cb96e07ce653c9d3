/*
 * Boots global services in Awake. It can wipe PlayerPrefs, then creates the user, ad, resource and
 * data singletons in that order. Next it sets up Google Play Games and signs in, then starts the
 * native plugin, and finally keeps this object across scene loads. The data storages load their
 * plists through ResourceManager.Instance.
 */
using UnityEngine;
using PelbeLor.Library.Unity;

using PelbeLor.Library;
using PelbeLor.Library.Data;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine.SocialPlatforms;

using IgaworksUnityAOS;

public class Initializer : MonoBehaviour
{
    public bool IsReset = false;

    void Awake()
    {
        // Clearing runs before UserManager is created, so the user starts from empty saved data.
        if(IsReset)
            PlayerPrefs.DeleteAll();
        UserManager.Create();
        SPASADManager.Create();
        ResourceManager.Create();
        DataManager.Create();

        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);
        // recommended for debugging:
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();

        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool suc) =>
            {
                if (suc)
                {
                    // After sign-in, the user's own leaderboard entry seeds the local best score.
                    // formattedValue must be a plain integer string, or int.Parse throws.
                    Social.LoadScores(GPGSIds.leaderboard__, (IScore[] ScoreList) =>
                    {
                        foreach (IScore score in ScoreList)
                        {
                            if (Social.localUser.id.Equals(score.userID))
                            {
                                Debug.LogError("Score : " + int.Parse(score.formattedValue));
                                UserManager.Instance.SetBestScore(int.Parse(score.formattedValue));
                            }
                        }
                    });
                }


            });
        }

        IgaworksUnityPluginAOS.InitPlugin();

        IgaworksUnityPluginAOS.Common.startApplication();
        // The device id, with its dashes removed, serves as the plugin's user id.
        IgaworksUnityPluginAOS.Common.setUserId(SystemInfo.deviceUniqueIdentifier.Replace("-", string.Empty));

        IgaworksUnityPluginAOS.LiveOps.requestPopupResource();

        DontDestroyOnLoad(this);
    }
}
