/*
 * Signs the local user in through Unity's Social API at init and stores the outcome. ReportScore
 * posts the current level number to the level leaderboard, but only after a successful sign-in.
 * ShowRankList opens the leaderboard UI.
 */
using UnityEngine;


using UnityEngine.SocialPlatforms;

public class RankingService : ServiceBase<RankingService>
{
    public bool gameCenterState;	//GameCenter登录状态
    public string userInfo;			//玩家信息
    private const string RANK_LIST_ID = "level_toplist";	//排行榜key

    public override void Initizlize ()
    {
        Social.localUser.Authenticate (HandleAuthenicated);
    }

    public void ShowRankList ()
    {
        Social.ShowLeaderboardUI ();
    }

    /// <summary>
    /// Reports the score.
    /// </summary>
    public void ReportScore ()
    {
        if (gameCenterState)
        {
            Social.ReportScore (APP.GameData.GetCurGameLevel (), RANK_LIST_ID, HandleScoreReported);
        }
    }

    /// <param name="isSuccess">If set to <c>true</c> is success.</param>
    private void HandleAuthenicated (bool isSuccess)
    {
        gameCenterState = isSuccess;
        Debug.Log ("==== HandleAuthenicated : isSuccess ===>>>" + isSuccess);
        if (isSuccess)
        {
            // Filled only on success; a failed sign-in keeps the previous text and leaves score
            // reporting disabled.
            this.userInfo = "Username:" + Social.localUser.userName +
            "\nUser ID" + Social.localUser.id +
            "\nIsUnderAge" + Social.localUser.underage;
            Debug.Log (this.userInfo);
        }
        else
        {
            Debug.Log ("Init error");
        }
    }

    /// <param name="isSuccess">If set to <c>true</c> is success.</param>
    private void HandleScoreReported (bool isSuccess)
    {
        Debug.Log ("==== HandleScoreReported : isSuccess ===>>>" + isSuccess);
    }
}
