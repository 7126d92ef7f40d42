/*
 * Lists the Mph variants. Each member's Display attribute takes its shown name from the Strings
 * resources, and None is shown under the MphStart key.
 */
using System.ComponentModel.DataAnnotations;
using Velsara.Common.Resources;

namespace Velsara.Common.Licencing.Enums
{
    public enum MphVariantEnum
    {
        [Display(Name = "MphStart", ResourceType = typeof(Strings))]
        None,
        [Display(Name = "MphBasic", ResourceType = typeof(Strings))]
        Basic,
        [Display(Name = "MphPro", ResourceType = typeof(Strings))]
        Pro,
        [Display(Name = "MphMic", ResourceType = typeof(Strings))]
        Mic

    }
}
