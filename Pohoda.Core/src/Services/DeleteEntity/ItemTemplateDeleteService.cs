/*
 * Deletes item templates but refuses when the template is a child item of another item template,
 * checked after the base deletable and rights checks.
 */
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.EntityService.Services;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.DeleteEntity
{
   public class ItemTemplateDeleteService : EntityDeleteServiceBase<ItemTemplate>
   {
      protected override string DeletedEntityDescription => Entity.Name;

      protected override async Task<bool> CanDeleteEntity()
      {
         bool canDelete = await base.CanDeleteEntity();
         if (canDelete)
         {
            // Blocks deletion while another template still contains this one.
            canDelete = !await Mvx.IoCProvider.Resolve<ItemTemplateService>().IsChildItemOfAnotherItemTemplateAsync(Entity.Guid);
         }

         return canDelete;
      }
   }
}
