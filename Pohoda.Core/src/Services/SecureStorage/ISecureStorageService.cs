/*
 * Stores string values under string keys with async set and get, and with synchronous removal of
 * one key or all keys.
 */
using System.Threading.Tasks;

namespace Pohoda.Core.Services.SecureStorage
{
    public interface ISecureStorageService
    {
        Task Set(string key, string value);

        Task<string> Get(string key);

        bool Remove(string key);

        void RemoveAll();
    }
}
