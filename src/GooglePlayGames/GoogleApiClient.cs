/*
 * Declares a delegate taking an id, a double progress and a bool callback.
 */
namespace GooglePlayGames
{
	internal delegate void ReportProgress(string id, double progress, System.Action<bool> callback);
}
