/// <summary>
/// Application type enum.
/// </summary>
public enum AppType
{
    /// <summary>
    /// GooglePlay OR iOS with Free content.
    /// </summary>
    GooglePlay_iOsFree = 0,

    /// <summary>
    /// Amazon OR iOS with Full content.
    /// </summary>
    Amazon_iOsFull = 1,

}
