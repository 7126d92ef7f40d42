/*
 * Bit flags for deployment environments, one bit each, plus unions by country and by stage, which
 * are matched against registration attributes with HasFlag; Development falls under Czech only.
 */
using System;

namespace Velsara.DependencyInjection
{
    [Flags]
    public enum StwApplicationEnvironmentEnum
    {
        None = 0,
        Development = 1 << 0,
        TestCz = 1 << 1,
        TestSk = 1 << 2,
        BetaCz = 1 << 3,
        BetaSk = 1 << 4,
        ProductionCz = 1 << 5,
        ProductionSk = 1 << 6,
        Czech = Development | TestCz | BetaCz | ProductionCz,
        Slovak = TestSk | BetaSk | ProductionSk,
        Test = TestCz | TestSk,
        Beta = BetaCz | BetaSk,
        Production = ProductionCz | ProductionSk
    }
}
