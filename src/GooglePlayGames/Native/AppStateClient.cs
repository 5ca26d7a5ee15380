#if (UNITY_ANDROID || (UNITY_IPHONE && !NO_GPGS))

namespace GooglePlayGames.Native {
	internal interface AppStateClient {
		void LoadState(int slot, GooglePlayGames.BasicApi.OnStateLoadedListener listener);
		void UpdateState(int slot, byte[] data, GooglePlayGames.BasicApi.OnStateLoadedListener listener);
	}
}
#endif  // UNITY_ANDROID || (UNITY_IPHONE && !NO_GPGS)
