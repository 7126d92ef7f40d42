/*
 * Registration-number section that announces HasBatch changes through the messenger and judges its
 * default state by the type of the current top parent view model.
 */
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Messenger;
using Pohoda.Core.Services.ParentViewModelProvider;
using Pohoda.Core.ViewModels.Documents.ReceivedOrders;
using Velsara.Common.Extensions;
using System.Collections.Generic;
using System.ComponentModel;

namespace Pohoda.Core.Filters.SectionModels.ItemTemplateSections
{  
    public class RegistrationNumberForRegistrationNumberFilterSectionModel : RegistrationNumberFilterSectionModelBase
    {
        /// <summary>
        /// Podporované typy         
        /// </summary>
        public ICollection<RegistrationNumberType> SupportedRegistrationNumberTypes { get; set; }
        
        /// <summary>
        /// Runs the base interception first, then publishes a message carrying this instance, but
        /// only for HasBatch changes. The base result is returned unchanged, so whether the
        /// notification goes out is still decided by the base.
        /// </summary>
        protected override MvxInpcInterceptionResult InterceptRaisePropertyChanged(PropertyChangedEventArgs changedArgs)
        {
            var result = base.InterceptRaisePropertyChanged(changedArgs);

            if (changedArgs.PropertyName == nameof(HasBatch))
            {
                Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new RegistrationNumberFilterSectionModelChangedMessage(this));
            }

            return result;
        }

        /// <summary>
        /// Services are resolved on every call. IsWithoutRegistrationNumber is not consulted here,
        /// unlike in RegistrationNumberFilterSectionModel.
        /// </summary>
        public override bool IsDefault()
        {
            var parentViewModelProvider = Mvx.IoCProvider.Resolve<IParentViewModelProvider>();
            var parentViewModel = parentViewModelProvider.GetTopParentViewModel();
            var resultType = parentViewModel.GetType();
            // This is an exact type comparison, so a parent whose type derives from
            // ReceivedOrderViewModel takes the general branch below.
            bool isReceivedOrderViewModel = resultType == typeof(ReceivedOrderViewModel);

            if (isReceivedOrderViewModel)
            {
                // Under a received-order parent, the serial-number flag is ignored, so a blank
                // number with HasBatch true is default even when HasSerialNumber is false.
                return RegistrationNumber.IsNullOrEmpty() && HasBatch;
            }

            return RegistrationNumber.IsNullOrEmpty() && HasSerialNumber && HasBatch;
        }
    }
}
