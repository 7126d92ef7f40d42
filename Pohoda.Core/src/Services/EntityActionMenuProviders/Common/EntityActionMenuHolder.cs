/*
 * Menu content holding a message and its actions, with Title always read from the shared
 * choose-action string. The constructor copies the given actions into its own list, so the passed
 * sequence is enumerated once, at construction time.
 */
using MvvmCross.ViewModels;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pohoda.Core.Services.EntityActionMenuProviders.Common
{
    public class EntityActionMenuHolder : IEntityActionMenuHolder
    {
        public string Title => SharedStrings.DialogChooseActionText;
        public string Message { get; }
        public List<EntityAction> Actions { get; } = new List<EntityAction>();

        public EntityActionMenuHolder(string message, IEnumerable<EntityAction> actions)
        {
            this.Message = message;
            this.Actions.AddRange(actions);
        }
    }
}
