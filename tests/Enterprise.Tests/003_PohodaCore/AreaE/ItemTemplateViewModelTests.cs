using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Navigation;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.ViewModels.ItemTemplates;
using Pohoda.Core.ViewModels.Messaging;
using Xunit;

namespace Enterprise.Tests.Core.AreaE
{
    [Collection(CoreProgramCollection.Name)]
    public class ItemTemplateViewModelTests
    {
        [Fact]
        public async Task ANewStockItemIsSavedWithItsPriceAndVatInTheCompanysBaseRate()
        {
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<ItemTemplateViewModel, NavigationParentItemDetail>(new NavigationParentItemDetail());
            var itemTemplate = await CoreProgram.Screen.Top<ItemTemplateViewModel>();
            for (var wait = 0; !(itemTemplate.VatRates?.Count > 0 && itemTemplate.VatRate?.VatSort == itemTemplate.Data.RateVAT) && wait < 250; wait++)
                await Task.Delay(20); // the screen shows the company's VAT rate once the rates are read
            itemTemplate.Data.Code = "COFFEE-1";
            itemTemplate.Data.Name = "Coffee beans 1 kg";
            itemTemplate.Data.UnitPrice = 400m;

            await CoreProgram.Tap(itemTemplate.MainFabCommand);

            var saved = await Mvx.IoCProvider.Resolve<ItemTemplateService>().GetEntityAsync(itemTemplate.Data.Guid);
            Assert.Equal(("COFFEE-1", "Coffee beans 1 kg"), (saved.Code, saved.Name));
            Assert.Equal((400m, 84m, 484m), (saved.Price, saved.PriceVAT, saved.TotalPrice));
        }
    }
}
