/*
 * Detail action context; DeleteOnBackground is set to true once and cannot be changed afterwards.
 */
using MvvmCross.ViewModels;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;
using System.ComponentModel.DataAnnotations;

namespace Pohoda.Core.Services.EntityActionMenuProviders.Common
{
    public class DetailEntityActionContext : IEntityActionContext
    {
        public bool DeleteOnBackground { get; } = true;
    }
}
