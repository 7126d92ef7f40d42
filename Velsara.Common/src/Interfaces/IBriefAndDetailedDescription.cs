namespace Velsara.Common.Interfaces
{
    /// <summary>
    /// Brief and detailed descriptions of an item, each also in English.
    /// </summary>
    public interface IBriefAndDetailedDescription
    {
        string BriefDescription { get; set; }

        string BriefDescriptionInEnglish { get; set; }

        string DetailedDescription { get; set; }

        string DetailedDescriptionInEnglish { get; set; }
    }
}
