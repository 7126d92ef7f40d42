/*
 * Lets an entity reference a bank account by Guid; null means none.
 */
using System;

namespace Pohoda.Core.DataModels
{
    public interface IBankAccountSupport
    {
        Guid? BankAccountGuid { get; set; }
    }
}
