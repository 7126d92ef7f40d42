/*
 * Picks the icon for each liquidation source in the open-liquidation choice: BankAccount or
 * Pokladna.
 */
using System;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums;
using Pohoda.Core.Util;

namespace Pohoda.Droid.Services.Dialogs.IconProviders
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class DroidOpenLiquidationChoiceIconProvider : DroidChoiceIconProviderBase<OpenLiquidationChoiceEnum>
    {
        protected override int GetIcon(OpenLiquidationChoiceEnum choice)
        {
            switch (choice)
            {
                case OpenLiquidationChoiceEnum.BankAccount:
                    return Resource.Drawable.ic_binanceaccount_24px;
                case OpenLiquidationChoiceEnum.Pokladna:
                    return Resource.Drawable.ic_pokladna_24px;
                // Any other value throws, so a new enum member needs its own case.
                default:
                    throw new Exception("Unable to determine icon");
            }
        }
    }
}
