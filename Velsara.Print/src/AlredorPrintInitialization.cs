using Velsara.Common.Util;
using Velsara.Print.TextFormatting.Tables;

namespace Velsara.Print
{
    /// <summary>
    /// Třída pro inicializaci proměnných a objektů v tomto modulu, které nelze 
    /// inicializovat jinak.
    /// 
    /// Důrazně vyzáváme uživatele, který tento modul používá, aby zavolal metodu 
    /// RegisterTypesToDependencyInjectionContainer() v této třídě hned na začátku aplikace. Bude tak 
    /// zajištena správná funkčnost v tomto modulu.
    /// </summary>
    public static class AlredorPrintInitialization
	{
        /// <summary>
        /// Metoda zajišťuje inicializaci všech potřebných souvisejících nastavení.
        /// </summary>
        public static void RegisterTypesToDependencyInjectionContainer()
		{
            // Maps the generator to its own concrete type so the container can resolve it. Must
            // run at application start, before any print data is generated.
            StwDependencyContainerProvider.Container.RegisterType<PrintableTablePrintDataGenerator, PrintableTablePrintDataGenerator>();
        }
    }
}
