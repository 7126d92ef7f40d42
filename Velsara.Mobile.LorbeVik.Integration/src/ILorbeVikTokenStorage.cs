/*
 * Internal token store with an asynchronous lookup by key that may return null, an asynchronous
 * save, and a synchronous removal by key.
 */
using System.Threading.Tasks;

namespace Velsara.Mobile.LorbeVik.Integration
{
    internal interface ILorbeVikTokenStorage
    {
        ValueTask<LorbeVikTokens?> Get(string key);

        Task Set(LorbeVikTokens tokens);
        void Remove(string key);
    }
}
