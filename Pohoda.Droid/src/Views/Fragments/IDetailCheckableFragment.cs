/*
 * Checks a detail fragment's content for errors asynchronously and returns the result as a bool.
 */
using System.Threading.Tasks;

namespace Pohoda.Droid.Views.Fragments
{
    public interface IDetailCheckableFragment
    {
        Task<bool> CheckFragmentForErrors();
    }
}
