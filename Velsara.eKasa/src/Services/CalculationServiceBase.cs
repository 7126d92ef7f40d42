/*
 * Declares an empty abstract base class that only subclasses can use.
 */
namespace Velsara.eKasa.Services
{
    internal abstract class CalculationServiceBase
    {
    }
}
