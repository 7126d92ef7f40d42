/*
 * A BitmapManager variant that forwards each overridden call to logLength after running an int
 * argument through childCategory.ProcessPciture, so logLength sees the processed value and not the
 * caller's. Create builds an instance from an ActivatorQueue and an AssemblyStack and returns it
 * as ActivatorQueue, like ConnectionCollection.Create. Methods with a single int process that int.
 * Two-argument methods process only the second one and leave the first, whether an ActivityStack
 * or an int, untouched.
 */
using System.Diagnostics.CodeAnalysis;

namespace Mivoza.Pdf.Pcl
{
    internal class FileLayout : BitmapManager
    {
        protected internal FileLayout(ActivatorQueue optionsMap, AssemblyStack currentWrapper)
            : base(optionsMap, currentWrapper)
        { }
        internal static ActivatorQueue Create(ActivatorQueue optionsMap, AssemblyStack currentWrapper)
        {
            return new FileLayout(optionsMap, currentWrapper);
        }
        internal override ActivityStack NavigateSolution(ActivityStack optionsMap, int currentWrapper)
        {
            // Only currentWrapper is processed and the ActivityStack goes on as is. ListServer
            // follows the same pattern.
            return logLength.NavigateSolution(optionsMap, childCategory.ProcessPciture(currentWrapper));
        }
        internal override ActivityStack ListServer(ActivityStack optionsMap, int currentWrapper)
        {
            return logLength.ListServer(optionsMap, childCategory.ProcessPciture(currentWrapper));
        }
        internal override int JoinActivator(int optionsMap)
        {
            // This is the pattern for every single-int override below: the argument is processed
            // first, and whatever logLength returns is passed back unchanged.
            return logLength.JoinActivator(childCategory.ProcessPciture(optionsMap));
        }
        internal override int CheckCondition(int optionsMap)
        {
            return logLength.CheckCondition(childCategory.ProcessPciture(optionsMap));
        }
        internal override int SaveTextFile(int optionsMap)
        {
            return logLength.SaveTextFile(childCategory.ProcessPciture(optionsMap));
        }
        internal override int SplitDevice(int optionsMap)
        {
            return logLength.SplitDevice(childCategory.ProcessPciture(optionsMap));
        }
        internal override int ShowSelection(int optionsMap)
        {
            return logLength.ShowSelection(childCategory.ProcessPciture(optionsMap));
        }
        internal override int JoinDatabase(int optionsMap)
        {
            return logLength.JoinDatabase(childCategory.ProcessPciture(optionsMap));
        }
        internal override int ShowOptions(int optionsMap)
        {
            return logLength.ShowOptions(childCategory.ProcessPciture(optionsMap));
        }
        internal override int GenerateOutline(int optionsMap)
        {
            return logLength.GenerateOutline(childCategory.ProcessPciture(optionsMap));
        }
        internal override int SplitResource(int optionsMap, int currentWrapper)
        {
            // optionsMap is forwarded raw and only currentWrapper goes through ProcessPciture.
            // Swapping the two arguments would apply the processing to the wrong value.
            return logLength.SplitResource(optionsMap, childCategory.ProcessPciture(currentWrapper));
        }
        internal override int ResolveEmulator(int optionsMap, int currentWrapper)
        {
            return logLength.ResolveEmulator(optionsMap, childCategory.ProcessPciture(currentWrapper));
        }
    }
}
