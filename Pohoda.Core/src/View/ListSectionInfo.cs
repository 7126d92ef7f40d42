/*
 * Carries a section's numeric id and display title. Create fills both, and Title stays settable so
 * providers can rewrite it after creation.
 */
namespace Pohoda.Core.View
{
    public class ListSectionInfo
    {
        public static ListSectionInfo Create(long id, string title)
        {
            return new ListSectionInfo
            {
                Id = id,
                Title = title,
            };
        }

        public long Id { get; set; }

        public string Title { get; set; }
    }
}
