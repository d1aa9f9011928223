/*
 * Lists the states an ad playback can report, from fetching info through quartile progress and
 * playback control to completion and error.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Adman
{
    /// <summary>
    /// Each value has an explicit number from 0 to 17, so stored or numeric comparisons depend on
    /// these staying fixed.
    /// </summary>
    public enum AdmanState
    {
        Initial = 0,
        FetchingInfo = 1,
        FirstQuartile = 2,
        Midpoint = 3,
        SecondQuartile = 4,
        ThirdQuartile = 5,
        ReadyForPlayback = 6,
        MissingAd = 7,
        PlaybackAction = 8,
        Playing = 9,
        Rewind = 10,
        Paused = 11,
        Impression = 12,
        PlaybackStarted = 13,
        PlaybackResumed = 14,
        PlaybackStopped = 15,
        PlaybackCompleted = 16,
        Error = 17
    }
}
