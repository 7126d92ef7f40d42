namespace Velsara.Common.Constants.Enums
{
    /// <summary>
    /// Language and legislation the application runs in.
    /// </summary>
    public enum StwApplicationLocaleEnum
    {
        Czech,
        Slovak,
        English
    }
}
