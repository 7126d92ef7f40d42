namespace Pohoda.Core.Persistence.Migration.Migrations
{
    /// <summary>
    /// Sales registration states as the first versions of the EetDocumentInfo view stored them.
    /// </summary>
    public enum EetStatusEnum
    {
        NotSent = 0,
        Sending = 1,
        Accepted = 2,
        EventuallyAccepted = 3,
        NotAccepted = 4,
        Rejected = 5
    }
}
