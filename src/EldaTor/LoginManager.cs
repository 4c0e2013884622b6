using UnityEngine;

namespace EldaTor
{
	/// <summary>
	/// Logs the device's player in and binds the account to a platform, through the game's network
	/// agent. The account last logged in with ("aid", "pid") is kept in PlayerPrefs.
	/// </summary>
	public static class LoginManager
	{
		public enum LoginRespondCode
		{
			PLATFORM_ALREADY_BIND = 36001, // RequestBindPlatform: the platform account is bound to another player
		}

		public enum BindOption
		{
			NO_REPLACE = 0, // keep a binding the platform account already has
		}

		private const string KEY_ACCOUNT_ID = "aid";
		private const string KEY_PLAYER_ID = "pid";

		private static ILoginManagerNetworkAgent _network_agent = null;

		/// <summary>
		/// An agent replaced stops observing its replies, so that only one answers them.
		/// </summary>
		public static ILoginManagerNetworkAgent network_agent {
			get { return _network_agent; }
			set {
				NetObserverLinker oldLinker = _network_agent as NetObserverLinker;
				if (oldLinker != null && _network_agent != value)
					oldLinker.ObserverLinker_Destroy();
				_network_agent = value;
			}
		}

		public static string GetDeviceId() {
			return SystemInfo.deviceUniqueIdentifier;
		}

		/// <summary>
		/// Asks the server for the account of this device; the answer logs it in.
		/// </summary>
		public static void LoginByOneClick() {
			network_agent.RequestHashedAccountId(GetDeviceId(), false);
		}

		/// <summary>
		/// Test login with an account name: the answer gives the session to log in with.
		/// </summary>
		public static void LoginByUsername(string name) {
			using (CmdDeliver deliver = new CmdDeliver(eNetCmd_Shared.SimulateToken)) {
				deliver.JsonSet["session"] = name;
			}
		}

		/// <summary>
		/// With an account saved, logs in as with one click (the platform account is bound to it);
		/// otherwise, or when forced, opens a Facebook session, whose opening the caller handles.
		/// </summary>
		public static void LoginByFacebook(bool forceSnsLogin) {
			if (!forceSnsLogin && HasInfoForLogin()) {
				LoginByOneClick();
			}
			else {
				FacebookAndroid.login();
			}
		}

		/// <summary>
		/// Opens a Facebook session; the caller binds it when it opens.
		/// </summary>
		public static void BindFacebook() {
			FacebookAndroid.login();
		}

		public static void RequestBindPlatform(PlatformDefinition platformId, string token, BindOption option) {
			network_agent.RequestBindPlatform(GetDeviceId(), platformId, token, option);
		}

		public static void RequestHashedAccountIdBySns(PlatformDefinition platformId, string token) {
			network_agent.RequestHashedAccountIdBySns(GetDeviceId(), platformId, token);
		}

		public static void SaveInfoForLogin(string accountId, string playerId) {
			PlayerPrefs.SetString(KEY_ACCOUNT_ID, accountId);
			PlayerPrefs.SetString(KEY_PLAYER_ID, playerId);
			PlayerPrefs.Save();
		}

		public static bool HasInfoForLogin() {
			return PlayerPrefs.HasKey(KEY_ACCOUNT_ID) && PlayerPrefs.HasKey(KEY_PLAYER_ID);
		}

		public static void ClearInfoForLogin() {
			PlayerPrefs.DeleteKey(KEY_ACCOUNT_ID);
			PlayerPrefs.DeleteKey(KEY_PLAYER_ID);
			PlayerPrefs.Save();
		}
	}
}
