/*
 * Two-level token store: a static in-memory dictionary in front of the platform secure storage,
 * both keyed by the prefix plus the caller's key. A read that misses the dictionary fills it from
 * secure storage, and writes and removals update both levels.
 */
using Velsara.DependencyInjection;
using System;
using System.Collections.Concurrent;
using System.Text.Json;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Velsara.Mobile.LorbeVik.Integration
{
	[StwDi.Singleton]
	internal sealed class LorbeVikTokenStorage : ILorbeVikTokenStorage
	{
		private const string CachePrefix = "STWA.";

		private static readonly ConcurrentDictionary<string, LorbeVikTokens> Cache = new ConcurrentDictionary<string, LorbeVikTokens>();

		public async ValueTask<LorbeVikTokens> Get(string key)
		{
			string cacheKey = BuildKey(key);

			if (Cache.TryGetValue(cacheKey, out LorbeVikTokens tokens))
			{
				return tokens;
			}

			string json = await SecureStorage.GetAsync(cacheKey);
			if (string.IsNullOrWhiteSpace(json))
			{
				return null;
			}

			try
			{
				tokens = JsonSerializer.Deserialize<LorbeVikTokens>(json);
			}
			catch (Exception)
			{
				// Unreadable JSON counts as no tokens, so Connect logs in again.
				return null;
			}

			if (tokens != null)
			{
				_ = Cache.TryAdd(cacheKey, tokens);
			}

			return tokens;
		}

		public async Task Set(LorbeVikTokens tokens)
		{
			string json = JsonSerializer.Serialize(tokens);
			// The key comes from the tokens' own Id, the sub claim, so Set needs no key argument;
			// this is the same key that Get and Remove receive.
			string cacheKey = BuildKey(tokens.GetCacheKey());

			await SecureStorage.SetAsync(cacheKey, json);

			_ = Cache.AddOrUpdate(cacheKey, _ => tokens, (_, __) => tokens);
		}

		public void Remove(string key)
		{
			string cacheKey = BuildKey(key);
			_ = Cache.TryRemove(cacheKey, out _);
			SecureStorage.Remove(cacheKey);
		}

		private static string BuildKey(string key) => CachePrefix + key;
	}
}
