/*
 * Grid action context; DeleteOnBackground is set to true once and has no setter.
 */
using MvvmCross.ViewModels;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;
using System.ComponentModel.DataAnnotations;

namespace Pohoda.Core.Services.EntityActionMenuProviders.Common
{
    public class GridEntityActionContext : IEntityActionContext
    {
        public bool DeleteOnBackground { get; } = true;
    }
}
