/*
 * Declares one async step that navigates to the user's default agenda.
 */
using System.Threading.Tasks;

namespace Pohoda.Core.Services.StartupAgenda
{
    public interface IStartupAgendaService
    {
        Task NavigateToUserDefaultAgenda();
    }
}
