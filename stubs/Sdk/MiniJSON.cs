// Stand-in for the offer-wall SDK's JSON namespace, which IsAvailableResponse.cs imports.
namespace FyberPlugin.MiniJSON
{
    public static class Json { }
}
