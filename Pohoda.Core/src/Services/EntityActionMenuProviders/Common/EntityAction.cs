/*
 * Immutable menu entry pairing a display name and a type with an async callback; Type defaults to
 * Neutral, and nothing here runs or checks Action.
 */
using MvvmCross.ViewModels;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.EntityActionMenuProviders.Common
{
    public class EntityAction
    {
        public Func<Task> Action { get; }
        public string Name { get; }
        public ActionTypeEnum Type { get; }

        public EntityAction(string text, Func<Task> action, ActionTypeEnum actionType = ActionTypeEnum.Neutral)
        {
            Name = text;
            Action = action;
            Type = actionType;
        }
    }
}
