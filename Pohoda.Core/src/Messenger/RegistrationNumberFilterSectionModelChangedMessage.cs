/*
 * Messenger message whose sender is the changed filter section model itself.
 */
using MvvmCross.Plugin.Messenger;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;

namespace Pohoda.Core.Messenger
{
    public class RegistrationNumberFilterSectionModelChangedMessage : MvxMessage
    {
        public RegistrationNumberForRegistrationNumberFilterSectionModel Model { get; }

        public RegistrationNumberFilterSectionModelChangedMessage(RegistrationNumberForRegistrationNumberFilterSectionModel sender) : base(sender)
        {
            // The same object serves as the MvxMessage sender and as Model, which exposes it with
            // its concrete type.
            Model = sender;
        }
    }
}
