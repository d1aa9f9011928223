/*
 * Declares the callback signatures of the ad code: state changes, banner events with or without a
 * string, playback progress, and request success or failure.
 */
namespace Adman
{
    public delegate void StateChangedDelegate(AdmanState state);

    public delegate void BannerEmptyDelegate();

    public delegate void BannerStringDelegate(string val);

    public delegate void ChangeProgressDelegate(float position, float length);

    public delegate void OnErrorDelegate(string msg);

    public delegate void OnSuccessDelegate(AdmanData data);
}
