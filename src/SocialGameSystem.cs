/*
 * Keeps one persistent instance that activates Google Play Games and signs the user in; any
 * duplicate destroys itself. The score and leaderboard calls do nothing unless the local user is
 * authenticated. The result of score reporting is only logged.
 */
using UnityEngine;
using GooglePlayGames;

public class SocialGameSystem : MonoBehaviour {
    private static SocialGameSystem _instance;

	void Start () {
        if (_instance == null)
        {
            _instance = this;
            PlayGamesPlatform.Activate();
            UnityEngine.Social.localUser.Authenticate(ProcessAuthentication);
            GameObject.DontDestroyOnLoad(gameObject);
        }
        else
            Destroy(gameObject);
    }

    private void ProcessAuthentication(bool success)
    {
        if (!success)
        {
            Debug.Log("Failed to authenticate");
        }
    }

    public static void ReportScore(int p_score) {

		string t_id = "YOUR_LEADERBOARD_ID";

        if (UnityEngine.Social.localUser.authenticated)
        {
            UnityEngine.Social.ReportScore(p_score, t_id, (bool success) =>
            {
                if (success)
                    Debug.Log("Reported score successfully");
                else
                    Debug.Log("Failed to report score");

            });
        }
    }

    public static void ShowLeaderboard()
    {
        if (UnityEngine.Social.localUser.authenticated)
        {
            UnityEngine.Social.ShowLeaderboardUI();
        }
    }
}
