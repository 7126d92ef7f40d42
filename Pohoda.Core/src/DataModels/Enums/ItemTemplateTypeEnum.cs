/*
 * Item template kinds are numbered 1 to 6; zero is not a member.
 */
namespace Pohoda.Core.DataModels.Enums
{
    public enum ItemTemplateTypeEnum
    {
        Card = 1,
        Text = 2,
        Service = 3,
        Complet = 4,
        Product = 5,
        Suite = 6
    }
}
