/*
 * Two-factor result for callers: the reply's Type checked against the TwoFactorType enum, plus its
 * Message.
 */
using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Core.Api.UserAccount.Models
{
    public class TwoFactorTypeResult
    {
        public TwoFactorType TwoFactorType { get; set; }

        public string Message { get; set; }
    }
}
