/*
 * Returns the first month of a quarter as 3q − 2. For example, quarter 2 gives 4 and quarter 4
 * gives 10, and quarter 1 gives 1 by either route.
 */
namespace Velsara.Common.Util
{
    public class DateCalculations
    {
        public static int GetNumberOfFirstMonthInQuarter(int quarterNumber)
        {
            if (quarterNumber == 1)
            {
                return quarterNumber;
            }

            return (quarterNumber * 3) - 2;
        }
    }
}
