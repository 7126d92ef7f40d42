/*
 * An optional order date and order number, both nullable.
 */
using System;

namespace Pohoda.Core.DataModels
{
    public interface IOrderDateOrderNumberSupport
    {
        DateTime? DateOrder { get; set; }

        string NumberOrder { get; set; }
    }
}
