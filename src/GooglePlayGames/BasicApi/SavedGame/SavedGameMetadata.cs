#if (UNITY_ANDROID || (UNITY_IPHONE && !NO_GPGS))

namespace GooglePlayGames.BasicApi.SavedGame
{
    using System;

    public interface ISavedGameMetadata
    {
        bool IsOpen { get; }

        string Filename { get; }

        string Description { get; }

        string CoverImageURL { get; }

        TimeSpan TotalTimePlayed { get; }

        DateTime LastModifiedTimestamp { get; }
    }

    public delegate void ConflictCallback(
        IConflictResolver resolver,
        ISavedGameMetadata original,
        byte[] originalData,
        ISavedGameMetadata unmerged,
        byte[] unmergedData);

    public interface IConflictResolver
    {
        void ChooseMetadata(ISavedGameMetadata chosenMetadata);
    }

    public enum DataSource
    {
        /// Indicates that this request can use data from a local cache. Using this
        /// value will provide faster results but might result in retrieving out of
        /// date data.
        ReadCacheOrNetwork = 0,

        /// Indicates that this request should only use data from the network. Using
        /// this value will retrieve only the most recent data.
        ReadNetworkOnly = 1,
    }

    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime = 0,
        UseOriginal = 1,
        UseUnmerged = 2,
    }

    public enum SavedGameRequestStatus
    {
        Success = 1,

        TimeoutError = -1,

        InternalError = -2,

        AuthenticationError = -3,

        BadInputError = -4,
    }

    public enum SelectUIStatus
    {
        SavedGameSelected = 1,

        UserClosedUI = 2,

        InternalError = -1,

        TimeoutError = -2,

        AuthenticationError = -3,

        BadInputError = -4,
    }
}
#endif
