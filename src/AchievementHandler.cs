/*
 * Reports progress to game services through the native plugin binding. An achievement is marked
 * fully complete, and a float score is turned into a whole number and posted to a leaderboard.
 * Both methods are static and fire-and-forget: the callbacks only log the outcome, so callers get
 * nothing back.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;

public class AchievementHandler : MonoBehaviour
{
	public static void Unlock(string id)
    {
        // Unlock always reports 100 percent, so this method cannot send partial progress.
        double _percentComplete = 100;

        NPBinding.GameServices.ReportProgressWithGlobalID(id, _percentComplete, (_status, _error) => {
            if (_status)
            {
                Debug.Log(string.Format("Request to report progress of achievement with GID= {0} finished successfully.", id));
                Debug.Log(string.Format("Percentage completed= {0}.", _percentComplete));
            }
            else
            {
                Debug.Log(string.Format("Request to report progress of achievement with GID= {0} failed.", id));
                Debug.Log(string.Format("Error= {0}.", _error));
            }
        });
    }

    public static void SubmitToLeaderboard(string id, float score)
    {
        // Getting score to submit
        long m_scoreToReport = System.Convert.ToInt64(score);

        // Send score to leaderboard
        NPBinding.GameServices.ReportScoreWithGlobalID(id, m_scoreToReport, (_success, _error) => {
            // Processing returned result
            if (_success)
            {
                Debug.Log(string.Format("Request to report score to leaderboard with GID= {0} finished successfully.", id));
            }
            else
            {
                Debug.Log(string.Format("Request to report score to leaderboard with GID= {0} failed.", id));
            }
        });
    }
}
