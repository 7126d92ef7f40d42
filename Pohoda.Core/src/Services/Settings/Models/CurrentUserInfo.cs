/*
 * Describes the signed-in user; CreateDefault fills AuthInfo with an empty UserAuthInfo, so its
 * fields can be set without a null check.
 */
using Pohoda.Core.DataModels;
using System;

namespace Pohoda.Core.Services.Settings.Models
{
    public class CurrentUserInfo : IGuidSupport
    {
        public static CurrentUserInfo CreateDefault()
        {
            return new CurrentUserInfo {
                AuthInfo = new UserAuthInfo()
            };
        }

        public Guid Guid { get; set; }

        public string FullName { get; set; }

        public UserAuthInfo AuthInfo { get; set; }
    }
}
