using UnityEngine.Advertisements;

/// <summary>
/// Shows the rewarded video for the free energy offer and reports its result to the result screen.
/// </summary>
public class UnityAdsHelper {

	public static bool isReady(){
		return Advertisement.isReady();
	}

	public static void ShowAd(ResultScreenScript caller){
		ShowOptions options = new ShowOptions();
		options.resultCallback = (ShowResult result) => {
			if (result == ShowResult.Finished) {
				caller.videoSuccess();
			} else {
				caller.videoFail();
			}
		};
		Advertisement.Show("rewardedVideo", options);
	}
}
