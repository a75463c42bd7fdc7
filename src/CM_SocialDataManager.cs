/*
 * Lazily created singleton around Unity's Social API. The first Instance call starts
 * authentication of the local user, and ReportLeaderboardScore posts a total score to one
 * leaderboard. Both results are only logged.
 */
using UnityEngine;

public class CM_SocialDataManager {
	
	private static CM_SocialDataManager m_rSingleton = null;
	
	private CM_SocialDataManager() {
		
		Social.localUser.Authenticate(ProcessAuthenticationDelegate);
    }
	
	private void ProcessAuthenticationDelegate(bool bSuccess) {
		
		if (bSuccess) {
			Debug.Log("Authenticated!");
		} else {
			Debug.LogError("Failed to authenticate!");
		}
	}
	
	private void ReportScoreDelegate(bool bSuccess) {
		
		if (bSuccess) {
			Debug.Log("Report succeded!");
		} else {
			Debug.LogError("Report failed");
		}
	}
	
	public void ReportLeaderboardScore(float fOverallScore) {
		
		Debug.Log("Caricato punteggio sul game center: " + fOverallScore);
		// The cast truncates toward zero, so 1234.9 is reported as 1234.
		Social.ReportScore((long) fOverallScore, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_LEADER_TOTAL_SCORE], ReportScoreDelegate);
	}
	
	public static CM_SocialDataManager Instance()
	{
		if ( m_rSingleton == null ) {
			m_rSingleton = new CM_SocialDataManager();
		}
		return m_rSingleton;
	}
}
