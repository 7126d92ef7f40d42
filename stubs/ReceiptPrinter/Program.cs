// Runs the network receipt printer stand-in (ReceiptPrinter) on this machine until stopped (Ctrl+C):
//   dotnet run --project stubs/ReceiptPrinter [port]
// port 9100 by default (the hardware screen's default for a net printer). It writes each receipt's text, as the
// printer prints it: without the printer's commands (ESC @ init, ESC t code page, ESC E/F bold, ESC M and ESC RS F
// font, ESC p cash drawer, GS V cut, and Star's ESC GS t), which would move a console's cursor.
using System;
using System.Text.RegularExpressions;
using System.Threading;

using var printer = new ReceiptPrinter.ReceiptPrinter(args.Length > 0 ? int.Parse(args[0]) : 9100);
Console.WriteLine($"Receipt printer stand-in at 127.0.0.1:{printer.Port}");
for (var number = 1; ; number++)
{
    var receipt = printer.NextReceipt(Timeout.InfiniteTimeSpan);
    Console.WriteLine($"--- receipt {number} ---");
    Console.WriteLine(Regex.Replace(receipt, @"\x1B[\x1D\x1E]?(p...|@|[EFMt][\x00-\x09\x0B-\x1A]?)|\x1DV..|[\x00-\x09\x0B-\x1F]", ""));
}
