// Starts the company data server stand-in: dotnet run --project stubs/CompanyServer [port]
// It prints the address to type as the login screen's custom server address and runs until stopped.
using System;
using System.Threading;

var port = args.Length > 0 ? int.Parse(args[0]) : 5080;
using var server = CompanyServer.Server.Start(port);
Console.WriteLine(server.ApiUrl);
var stop = new ManualResetEventSlim();
Console.CancelKeyPress += (_, e) => { e.Cancel = true; stop.Set(); };
AppDomain.CurrentDomain.ProcessExit += (_, _) => stop.Set();
stop.Wait();
