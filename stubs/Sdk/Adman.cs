// Stand-in for the audio-ad SDK: the types that IAdmanSource names.
namespace Adman
{
    public class AdmanData { }
    public class AdmanId { }
    public class UserId { }
}
