/*
 * Implements ISecureStorageService with explicit interface members, so its methods are reachable
 * only through the interface. Each method passes its key and value straight to Xamarin.Essentials
 * SecureStorage.
 */
using Pohoda.Core.Util;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Pohoda.Core.Services.SecureStorage
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class SecureStorageService : ISecureStorageService
    {
        async Task<string> ISecureStorageService.Get(string key)
        {
            return await Xamarin.Essentials.SecureStorage.GetAsync(key);
        }

        async Task ISecureStorageService.Set(string key, string value)
        {
            await Xamarin.Essentials.SecureStorage.SetAsync(key, value);
        }

        bool ISecureStorageService.Remove(string key)
        {
            // Returns the platform store's answer to whether the key was removed.
            return Xamarin.Essentials.SecureStorage.Remove(key);
        }

        void ISecureStorageService.RemoveAll()
        {
            Xamarin.Essentials.SecureStorage.RemoveAll();
        }
    }
}
