/*
 * Declares the ad player's state values, the tag names it handles, the callback delegate types,
 * and the IAdmanSource contract. A caller invokes Request, and the source's OnSuccess and OnFail
 * events carry the resulting AdmanData or an error message back to subscribers.
 */
using UnityEngine;

namespace Adman
{
    public enum AdmanState
    {
        Initial,
        FetchingInfo,
        FirstQuartile,
        Midpoint,
        SecondQuartile,
        ThirdQuartile,
        ReadyForPlayback,
        MissingAd,
        PlaybackAction,
        Playing,
        Rewind,
        Paused,
        Impression,
        PlaybackStarted,
        PlaybackResumed,
        PlaybackStopped,
        PlaybackCompleted,
        Error
    }

    public enum TagName
    {
        CompanionAds,
        Duration,
        Impression,
        Creative,
        TrackingEvents,
        StaticResource,
        MediaFiles,
        Extensions
    }

    public delegate void StateChangedDelegate(AdmanState state);

    public delegate void BannerStringDelegate(string val);

    public delegate void BannerEmptyDelegate();
    
    /// <summary>
    /// Progress reports carry the current position and the total length as floats.
    /// </summary>
    public delegate void ChangeProgressDelegate(float position, float length);

    public delegate void OnSuccessDelegate(AdmanData data);

    public delegate void OnErrorDelegate(string msg);

    public interface IAdmanSource
    {
        void Request(AdmanId id, UserId userId, string preview);

        event OnErrorDelegate OnFail;
        event OnSuccessDelegate OnSuccess;

    }
}
