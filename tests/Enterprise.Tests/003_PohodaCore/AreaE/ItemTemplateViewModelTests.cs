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
        public async Task ANewStockItemIsSavedWithItsCodeNameAndPrice()
        {
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<ItemTemplateViewModel, NavigationParentItemDetail>(new NavigationParentItemDetail());
            var itemTemplate = await CoreProgram.Screen.Top<ItemTemplateViewModel>();
            itemTemplate.Data.Code = "COFFEE-1";
            itemTemplate.Data.Name = "Coffee beans 1 kg";
            itemTemplate.Data.UnitPrice = 400m;

            await CoreProgram.Tap(itemTemplate.MainFabCommand);

            var saved = await Mvx.IoCProvider.Resolve<ItemTemplateService>().GetEntityAsync(itemTemplate.Data.Guid);
            Assert.Equal(("COFFEE-1", "Coffee beans 1 kg", 400m), (saved.Code, saved.Name, saved.Price));
            Assert.False(itemTemplate.IsInEditMode);
        }
    }
}
