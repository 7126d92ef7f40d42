// Starts the company data server stand-in: dotnet run --project stubs/CompanyServer [port]
// It prints the address to type as the login screen's custom server address and runs until stopped:
// its web host stops on Ctrl+C (SIGINT) and on SIGTERM (kill).
using System;

var port = args.Length > 0 ? int.Parse(args[0]) : 5080;
using var server = CompanyServer.Server.Start(port);
Console.WriteLine(server.ApiUrl);
server.WaitForShutdown();
