// Stand-in for the ad, sign-in, leaderboard, remote-settings and consent SDK class: no ad is shown (each reports
// closed at once), nobody is signed in (asks are printed), settings come from settings.txt in the save folder and
// consent is kept in PlayerPrefs.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using AlbeTix.IxviRo.CrossPromotion;

namespace AlbeTix.IxviRo {

	public class IxviRo {

		private static IxviRo s_instance;

		private List<IBXListener> m_listeners = new List<IBXListener>();

		public static IxviRo GetInstance() {
			if(s_instance == null) {
				s_instance = new IxviRo();
			}
			return s_instance;
		}

		public void AddListener(IBXListener listener) {
			m_listeners.Add(listener);
		}

		public void RemoveListener(IBXListener listener) {
			m_listeners.Remove(listener);
		}

		// Ads: each closes at once. Listeners remove themselves as their scene goes, so a copy is walked.

		public void OnLoaded() {
			string ads = GetStringProperty("cross_promotion", null);
			if(!string.IsNullOrEmpty(ads) && CrossPromotionManager.GetInstance() != null) {
				CrossPromotionManager.GetInstance().SetAds(ads);
			}
			Report(listener => listener.onAdLoadClosed());
		}

		private void Report(System.Action<IBXListener> closed) {
			foreach(IBXListener listener in new List<IBXListener>(m_listeners)) {
				closed(listener);
			}
		}

		public void OnLose() {
			Report(listener => listener.onAdLoseClosed());
		}

		public void OnExitGame() {
			Report(listener => listener.onAdExitClosed());
		}

		public void ShowRewardedAd() {
			Report(listener => listener.onAdRewardedClosed());
		}

		public bool IsRewardedAdAvailableToShow() {
			return true;
		}

		public void EnterGame() {
		}

		public void ExitGame() {
		}

		public void OnPurchaseCompleted() {
		}

		// Sign-in, leaderboards, sharing, events: never signed in; what is asked is printed.

		public bool IsGPGAuthenticated() {
			return false;
		}

		public void GPGLogin() {
			Debug.Log("IxviRo: GPGLogin");
		}

		public void GPGShowLeaderboards() {
			Debug.Log("IxviRo: GPGShowLeaderboards");
		}

		public void GPGReportScore(int score, string leaderboardId) {
			Debug.Log("IxviRo: GPGReportScore " + score + " " + leaderboardId);
		}

		public void ShowGooglePlus() {
		}

		public void HideGooglePlus() {
		}

		public void OnShare(string subject, string text) {
			Debug.Log("IxviRo: OnShare " + subject + ": " + text);
		}

		public void OnMoreGames() {
			Debug.Log("IxviRo: OnMoreGames");
		}

		public void SaveEvent(string category, string action, string label, string value) {
			Debug.Log("IxviRo: SaveEvent " + category + " " + action + " " + label + " " + value);
		}

		// Remote settings: lines key=value in settings.txt, read on each call.

		public int GetIntProperty(string key, int defaultValue) {
			int value;
			string text = GetProperty(key);
			if(text != null && int.TryParse(text, out value)) {
				return value;
			}
			return defaultValue;
		}

		public string GetStringProperty(string key, string defaultValue) {
			string text = GetProperty(key);
			return text != null ? text : defaultValue;
		}

		private string GetProperty(string key) {
			string path = Path.Combine(Application.persistentDataPath, "settings.txt");
			if(!File.Exists(path)) {
				return null;
			}
			foreach(string line in File.ReadAllLines(path)) {
				int i = line.IndexOf('=');
				if(i > 0 && line.Substring(0, i).Trim() == key) {
					return line.Substring(i + 1).Trim();
				}
			}
			return null;
		}

		// Consent: accepted until revoked.

		public bool isConsentAccepted() {
			return PlayerPrefs.GetInt("consent", 1) == 1;
		}

		public void saveConsentAccepted(bool accepted) {
			PlayerPrefs.SetInt("consent", accepted ? 1 : 0);
			PlayerPrefs.Save();
		}
	}
}
