using System;

namespace Velsara.Common.Constants
{
    public static class DateConstants
    {
        /// <summary>
        /// First day after the EET period: sales are no longer registered with EET from 1 January 2023.
        /// </summary>
        public static readonly DateTime EetValidityPeriodEnd = new DateTime(2023, 1, 1);
    }
}
