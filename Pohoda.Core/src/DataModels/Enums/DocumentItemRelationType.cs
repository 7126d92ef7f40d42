/*
 * How a document item relates to others; NoRelation is the zero default.
 */
namespace Pohoda.Core.DataModels.Enums
{
    public enum DocumentItemRelationType
    {
        NoRelation,
        TiedRelation,
        SuiteRelation,
        CompletRelation
    }
}
