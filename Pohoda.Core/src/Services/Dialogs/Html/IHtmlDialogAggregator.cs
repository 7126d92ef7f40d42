/*
 * Yields dialogs as deferred Func<Task> actions for company opening, and the second method takes
 * such a collection to show the dialogs one by one.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.Dialogs.Html
{
    public interface IHtmlDialogAggregator
    {
        IEnumerable<Func<Task>> GetHtmlDialogsToShowWhenCompanyOpened();

        Task ShowDialogsOneByOneIfNeeded(IEnumerable<Func<Task>> dialogCollection);
    }
}
