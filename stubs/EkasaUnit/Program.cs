// Runs the eKasa unit stand-in (FiscalProUnit) on this machine until stopped (Ctrl+C):
//   dotnet run --project stubs/EkasaUnit [port] [paper-out]
// port 6090 by default (the hardware screen's default for the FiscalPro units); "paper-out" starts it out of
// paper, so that it refuses every print with its paper-out error. It writes each command that it receives and
// its reply.
using System;
using System.Threading;

using var unit = new EkasaUnit.FiscalProUnit(args.Length > 0 && int.TryParse(args[0], out var port) ? port : 6090)
{
    IsPaperOut = Array.IndexOf(args, "paper-out") >= 0,
    Log = Console.WriteLine
};
Console.WriteLine($"eKasa unit (FiscalPro) stand-in at {unit.Address}:{unit.Port}" + (unit.IsPaperOut ? ", out of paper" : ""));
Thread.Sleep(Timeout.Infinite);
