// Runs the card payment terminal stand-in (BProtocolTerminal) on this machine until stopped (Ctrl+C):
//   dotnet run --project stubs/PaymentTerminal [port]
// port 2050 by default (the hardware screen's default for the YOMANI KB). It writes each frame that it
// receives and answers; it approves an amount up to 10 000.00 and declines a larger one.
using System;
using System.Threading;

using var terminal = new PaymentTerminal.BProtocolTerminal(args.Length > 0 ? int.Parse(args[0]) : 2050) { Log = Console.WriteLine };
Console.WriteLine($"Payment terminal (B-protocol) stand-in at 127.0.0.1:{terminal.Port}, terminal id {terminal.TerminalId}");
Console.WriteLine($"It approves an amount up to {terminal.ApprovalLimit:0.00} and declines a larger one (code {PaymentTerminal.BProtocolTerminal.DeclinedResponseCode}).");
Thread.Sleep(Timeout.Infinite);
