// Stand-in for the company data server that the program logs into and synchronizes with (written
// from the program's API clients, Pohoda.Core/src/Api/**): an HTTP server on 127.0.0.1 that
// answers under /api from its data file and from what the program sends. Account routes keep
// sessions by the ".AspNet.ApplicationCookie" cookie; every other route needs one (401 without it)
// and works on the company of the request's CompanyGuid header. Each reply carries the ServerTime
// header; an error is an ApiErrorInfoDto body with its status.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace CompanyServer
{
    public sealed partial class Server : IDisposable
    {
        private const string AppCookie = ".AspNet.ApplicationCookie", TwoFactorCookie = ".AspNet.TwoFactorCookie";

        private enum Access { Anyone, TwoFactor, User, Company }

        private sealed class Session
        {
            public JsonObject User;
            public bool Verified;
            public string Code;
        }

        private sealed class Request
        {
            public string Method, Path, Id;
            public string[] Segments;
            public IQueryCollection Query;
            public JsonNode Body;
            public HttpContext Http;
            public Session Session;
            public CompanyData Company;
            public DateTimeOffset Time;

            public string Q(string name) => Query.TryGetValue(name, out var value) ? value.ToString() : null;

            public JsonObject BodyObject => Body as JsonObject ?? new JsonObject();

            public Guid UserGuid => Json.Guid(Session.User["Guid"]).Value;
        }

        private sealed class Reply
        {
            public int Status = 200;
            public JsonNode Body;
            public string Cookie;
        }

        private sealed class ApiError : Exception
        {
            public readonly int Status;
            public readonly JsonObject Body;

            public ApiError(int status, string message, string exceptionType = null, JsonObject modelState = null) : base(message)
            {
                Status = status;
                Body = new JsonObject { ["Message"] = message };
                if (exceptionType != null)
                    Body["ExceptionType"] = exceptionType;
                if (modelState != null)
                    Body["ModelState"] = modelState;
            }
        }

        /// <summary>Route bases (lower case, after /api/) and the list of entities they work on.</summary>
        private static readonly Dictionary<string, string> Aliases = new Dictionary<string, string>
        {
            ["businesspartner"] = "BusinessPartner",
            ["businesspartner/alldeliveryaddresses"] = "DeliveryAddress",
            ["businesspartner/alldeleteddeliveryaddresses"] = "DeliveryAddress",
            ["businesspartner/deliveryaddress"] = "DeliveryAddress",
            ["itemtemplate"] = "ItemTemplate",
            ["itemtemplate/sellingprice"] = "ItemTemplateSellingPrice",
            ["itemtemplate/sellingprices"] = "ItemTemplateSellingPrice",
            ["itemtemplate/childsellingprice"] = "ItemTemplateToItemTemplateChildSellingPrice",
            ["itemtemplate/childsellingprices"] = "ItemTemplateToItemTemplateChildSellingPrice",
            ["sellingprice"] = "SellingPrice",
            ["storage"] = "Storage",
            ["registrationnumber"] = "RegistrationNumber",
            ["documenttemplate"] = "DocumentTemplate",
            ["issuedinvoice"] = "IssuedInvoice",
            ["invoice"] = "IssuedInvoice",
            ["issuedinvoicecorrectivetaxdocument"] = "IssuedInvoiceCorrectiveTaxDocument",
            ["issuedinvoicecreditnote"] = "IssuedInvoiceCreditNote",
            ["issuedinvoicedebitnote"] = "IssuedInvoiceDebitNote",
            ["advanceinvoice"] = "AdvanceInvoice",
            ["advanceinvoicetaxdocument"] = "AdvanceInvoiceTaxDocument",
            ["receivedinvoice"] = "ReceivedInvoice",
            ["cashtransaction"] = "CashTransaction",
            ["receiptcashtransaction"] = "CashTransaction",
            ["expensecashtransaction"] = "CashTransaction",
            ["salevoucher"] = "SaleVoucher",
            ["receivedorder"] = "ReceivedOrder",
            ["issueslip"] = "IssueSlip",
            ["issuedoffer"] = "IssuedOffer",
            ["liquidation"] = "IssuedInvoiceLiquidation",
            ["advanceinvoiceliquidation"] = "AdvanceInvoiceLiquidation",
            ["receivedinvoiceliquidation"] = "ReceivedInvoiceLiquidation",
            ["issuedinvoicecorrectivetaxdocumentliquidation"] = "IssuedInvoiceCorrectiveTaxDocumentLiquidation",
            ["issuedinvoicecreditnoteliquidation"] = "IssuedInvoiceCreditNoteLiquidation",
            ["issuedinvoicedebitnoteliquidation"] = "IssuedInvoiceDebitNoteLiquidation",
            ["company/bankaccount"] = "BankAccount",
            ["company/cashregister"] = "CashRegister",
            ["company/centre"] = "Centre",
            ["company/activity"] = "Activity",
            ["company/accountingformofpayments"] = "AccountingFormOfPayment",
            ["company/paymenttypes"] = "PaymentType",
            ["generallist/currency"] = "Currency",
            ["generallist/country"] = "Country",
            ["generallist/countrieswithenglishnames"] = "Country",
            ["generallist/paymenttype"] = "GeneralPaymentType",
            ["generallist/vatrateitems"] = "VatRateItem",
            ["generallist/exchangeratesets"] = "ExchangeRateSet",
        };

        /// <summary>The agendas whose record counts the company reports, and their lists.</summary>
        private static readonly Dictionary<string, string> Agendas = new Dictionary<string, string>
        {
            ["BusinessPartners"] = "BusinessPartner", ["ItemTemplates"] = "ItemTemplate", ["ReceivedOrders"] = "ReceivedOrder",
            ["Invoices"] = "IssuedInvoice", ["AdvanceInvoices"] = "AdvanceInvoice", ["CashTransactions"] = "CashTransaction",
            ["SaleVouchers"] = "SaleVoucher", ["IssueSlips"] = "IssueSlip", ["IssuedOffers"] = "IssuedOffer",
            ["AdvanceInvoiceTaxDocuments"] = "AdvanceInvoiceTaxDocument", ["ReceivedInvoices"] = "ReceivedInvoice",
        };

        private readonly Dictionary<string, (Access Access, Func<Request, Reply> Handle)> routes;
        private readonly Dictionary<string, Session> sessions = new Dictionary<string, Session>();
        private readonly Store store;
        private readonly TextWriter log;
        private readonly WebApplication app;
        private readonly object sync = new object();

        /// <summary>The address the program is pointed at (its custom server address): http://127.0.0.1:port/api.</summary>
        public string ApiUrl { get; private set; }

        private Server(int port, string dataFile, TextWriter log)
        {
            this.log = log ?? Console.Out;
            store = Store.Load(dataFile ?? Path.Combine(AppContext.BaseDirectory, "data.json"));
            routes = CreateRoutes();

            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.ConfigureKestrel(options => options.Listen(IPAddress.Loopback, port));
            app = builder.Build();
            app.Run(Serve);
        }

        /// <summary>
        /// Starts the server on 127.0.0.1:port (0 takes a free one) with the users and companies of the data
        /// file (beside the assembly when null); what it logs and "sends" goes to the log (the console when null).
        /// </summary>
        public static Server Start(int port, string dataFile = null, TextWriter log = null)
        {
            var server = new Server(port, dataFile, log);
            server.app.StartAsync().GetAwaiter().GetResult();
            server.ApiUrl = server.app.Urls.First().TrimEnd('/') + "/api";
            return server;
        }

        /// <summary>Waits until the web host is asked to stop (SIGINT, SIGTERM), and stops it.</summary>
        public void WaitForShutdown() => app.WaitForShutdown();

        public void Dispose()
        {
            app.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)app).Dispose();
        }

        private void Log(string line)
        {
            lock (log)
            {
                log.WriteLine("CompanyServer: " + line);
                log.Flush();
            }
        }

        private async Task Serve(HttpContext http)
        {
            var text = await new StreamReader(http.Request.Body, Encoding.UTF8).ReadToEndAsync();
            Reply reply;
            DateTimeOffset time;
            lock (sync)
            {
                time = store.Now();
                reply = Handle(http, text, time);
            }

            http.Response.StatusCode = reply.Status;
            http.Response.Headers["ServerTime"] = time.ToString("o");
            if (reply.Cookie != null)
                http.Response.Headers.Append("Set-Cookie", reply.Cookie + "; path=/; HttpOnly");
            if (reply.Body != null)
            {
                http.Response.ContentType = "application/json; charset=utf-8";
                await http.Response.WriteAsync(reply.Body.ToJsonString(Json.Options));
            }
        }

        private Reply Handle(HttpContext http, string text, DateTimeOffset time)
        {
            var path = http.Request.Path.Value ?? "";
            var request = new Request { Method = http.Request.Method.ToUpperInvariant(), Http = http, Query = http.Request.Query, Time = time };
            try
            {
                if (!path.StartsWith("/api/", StringComparison.OrdinalIgnoreCase))
                    throw new ApiError(404, $"No route: {request.Method} {path}");
                request.Path = path.Substring(5).Trim('/').ToLowerInvariant();
                request.Segments = request.Path.Split('/');
                request.Id = request.Segments[^1];
                request.Body = string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text);

                var key = request.Method + " " + request.Path;
                if (!routes.TryGetValue(key, out var route))
                    routes.TryGetValue(key.Substring(0, key.Length - request.Id.Length) + "{id}", out route);
                var access = route.Handle == null ? Access.Company : route.Access;
                Authorize(request, access);
                return route.Handle != null ? route.Handle(request) : Generic(request);
            }
            catch (ApiError error)
            {
                if (error.Status == 404 && error.Message.StartsWith("No route"))
                    Log(error.Message);
                return new Reply { Status = error.Status, Body = error.Body };
            }
            catch (Exception exception)
            {
                Log($"{request.Method} {path} failed: {exception}");
                return new Reply { Status = 500, Body = new ApiError(500, exception.Message).Body };
            }
        }

        /// <summary>
        /// Finds the session of the request's cookies: a two-factor session for the second login step,
        /// a verified one for the rest, and the company of the CompanyGuid header for company routes.
        /// </summary>
        private void Authorize(Request request, Access access)
        {
            if (access == Access.Anyone)
                return;
            var cookies = Cookies(request);
            var wanted = access == Access.TwoFactor ? TwoFactorCookie : AppCookie;
            request.Session = cookies.Where(c => c[0] == wanted).Select(c => sessions.GetValueOrDefault(c[1]))
                .FirstOrDefault(s => s != null && s.Verified == (access != Access.TwoFactor));
            if (request.Session == null)
                throw new ApiError(401, "Authorization has been denied for this request.");
            if (access != Access.Company)
                return;
            var companyGuid = Json.Guid(request.Http.Request.Headers["CompanyGuid"].ToString());
            if (companyGuid == null || !UserCompanies(request.Session.User).Contains(companyGuid.Value) || !store.Companies.TryGetValue(companyGuid.Value, out request.Company))
                throw new ApiError(404, "COMPANY_NOT_FOUND");
        }

        private static List<string[]> Cookies(Request request) => request.Http.Request.Headers["Cookie"].SelectMany(h => h.Split(';', ','))
            .Select(c => c.Trim().Split('=', 2)).Where(c => c.Length == 2).ToList();

        private static IEnumerable<Guid> UserCompanies(JsonObject user) => user["Companies"].AsArray().Select(c => Json.Guid(c).Value);

        private static Reply Ok(JsonNode body) => new Reply { Body = body };

        private static JsonArray Array(IEnumerable<JsonNode> nodes) => new JsonArray(nodes.Select(n => n?.DeepClone()).ToArray());

        private static string NewToken() => Convert.ToHexString(RandomNumberGenerator.GetBytes(24));

        /// <summary>
        /// The routes that the alias table and the generic store do not cover: the account, the company's
        /// settings and information, the general lists' change dates and the numerical series (the
        /// transfer and concept helpers are added in Helpers.cs).
        /// </summary>
        private Dictionary<string, (Access, Func<Request, Reply>)> CreateRoutes()
        {
            var r = new Dictionary<string, (Access, Func<Request, Reply>)>
            {
                ["POST account/login"] = (Access.Anyone, Login),
                ["GET account/twofactortype"] = (Access.TwoFactor, q => Ok(new JsonObject
                {
                    ["Type"] = (int)Json.Number(q.Session.User["TwoFactorType"]),
                    ["Message"] = "Enter the code that was sent to you.",
                })),
                ["POST account/sendcode"] = (Access.TwoFactor, SendCode),
                ["POST account/verifycode"] = (Access.TwoFactor, VerifyCode),
                ["POST account/logout"] = (Access.Anyone, q =>
                {
                    foreach (var token in Cookies(q).Select(c => c[1]))
                        sessions.Remove(token);
                    return Ok(JsonValue.Create("Logged out"));
                }),
                ["GET account/loggeduser"] = (Access.User, q => Ok(UserInfo(q.Session.User, null))),
                ["GET account/currentuser"] = (Access.Company, q => Ok(UserInfo(q.Session.User, string.Equals(q.Q("IncludeCompanyRoles"), "true", StringComparison.OrdinalIgnoreCase) ? q.Company : null))),
                ["GET account/company/grid"] = (Access.User, q => Ok(Array(UserCompanies(q.Session.User).Where(store.Companies.ContainsKey).Select(g => new JsonObject
                {
                    ["Guid"] = g.ToString(),
                    ["CompanyName"] = store.Companies[g].Settings["CompanyName"]?.DeepClone(),
                    ["DeletedDate"] = null,
                })))),

                ["GET company/settings"] = (Access.Company, q => Ok(q.Company.Settings.DeepClone())),
                ["GET company/logo/base64"] = (Access.Company, q => Ok(new JsonObject { ["Logo"] = q.Company.Settings["Logo"]?.DeepClone() })),
                ["GET company/stamp/base64"] = (Access.Company, q => Ok(new JsonObject { ["Stamp"] = q.Company.Settings["Stamp"]?.DeepClone() })),
                ["GET company/lastchanges"] = (Access.Company, q => Ok(new JsonObject
                {
                    ["Settings"] = q.Company.SettingsChanged,
                    ["Logo"] = q.Company.Settings["Logo"] == null ? null : q.Company.SettingsChanged,
                    ["Stamp"] = q.Company.Settings["Stamp"] == null ? null : q.Company.SettingsChanged,
                    ["BankAccount"] = q.Company["BankAccount"].LastChange,
                    ["CashRegister"] = q.Company["CashRegister"].LastChange,
                    ["Centre"] = q.Company["Centre"].LastChange,
                    ["Activity"] = q.Company["Activity"].LastChange,
                    ["Currency"] = q.Company["Currency"].LastChange,
                    ["AccountingFormOfPayment"] = q.Company["AccountingFormOfPayment"].LastChange,
                })),
                ["GET company/paymenttype/lastchanges"] = (Access.Company, q => Ok(new JsonObject { ["PaymentType"] = q.Company["PaymentType"].LastChange })),
                ["GET generallist/lastchanges"] = (Access.Company, q => Ok(new JsonObject
                {
                    ["PaymentType"] = q.Company["GeneralPaymentType"].LastChange,
                    ["Country"] = q.Company["Country"].LastChange,
                    ["VatRate"] = q.Company["VatRateItem"].LastChange,
                })),
                ["GET company/recordcountsbyagenda"] = (Access.Company, RecordCounts),
                // The company has no licence: no valid-to date, variant none. Nothing changes that.
                ["GET company/getlicenceinfo"] = (Access.Company, q => Ok(new JsonObject
                {
                    ["LicenceValidTo"] = null,
                    ["LicenceEffectiveValidTo"] = null,
                    ["MphVariant"] = "None",
                    ["LicenceOrigin"] = "None",
                })),
                ["GET generallist/lastexchangeratesetbydate"] = (Access.Company, q =>
                {
                    var date = Json.Date(q.Q("Date")) ?? q.Time;
                    var set = q.Company["ExchangeRateSet"].Records.Select(x => x.Data).Where(x => Json.Date(x["Date"]) <= date)
                        .OrderByDescending(x => Json.Date(x["Date"])).FirstOrDefault();
                    return set != null ? Ok(set.DeepClone()) : throw new ApiError(404, "No exchange rates up to this date.", "EntityNotFound");
                }),

                ["GET numericalserie"] = (Access.Company, q => Ok(FindSeries(q).Data.DeepClone())),
                ["GET numericalserie/offline"] = (Access.Company, q => Ok(Array(q.Company["NumericalSeries"].Records
                    .Where(x => Json.Is(x.Data["DocumentType"], q.Q("DocumentType")) && Changed(x, q)).Select(x => x.Data)))),
                ["GET numericalserie/deleted"] = (Access.Company, q => Ok(Array(q.Company["NumericalSeries"].Deletions
                    .Where(d => !(d.Deleted <= Json.Date(q.Q("ModifiedDate")))).Select(d => JsonValue.Create(d.Guid))))),
                ["PUT numericalserie/nextdocumentnumber"] = (Access.Company, NextDocumentNumber),
                ["GET numericalserie/checknumericalseriesfordevice/{id}"] = (Access.Company, q => Ok(new JsonObject
                {
                    ["IsNumericalSeriesTransferPossible"] = !q.Company.Devices.ContainsKey((q.UserGuid, q.Id)) && OtherDevices(q).Any(),
                })),
                ["GET numericalserie/deviceswithnumericalseries"] = (Access.Company, q => Ok(new JsonObject { ["DeviceWithNumericalSeriesList"] = Array(OtherDevices(q)) })),
                ["POST numericalserie/transferfromdevice/{id}"] = (Access.Company, q =>
                {
                    var source = q.Company.Devices.FirstOrDefault(d => d.Key.User == q.UserGuid && Json.Guid(d.Value["Guid"]) == Json.Guid(q.Id)).Key;
                    if (!q.Company.Devices.Remove(source, out var device))
                        throw new ApiError(404, "The device has no numerical series.", "EntityNotFound");
                    RecordDevice(q, device["NumericalSeriesList"]?.AsArray().Select(x => x.AsObject()).ToArray());
                    return Ok(null);
                }),
            };
            AddHelperRoutes(r);
            return r;
        }

        private Reply Login(Request request)
        {
            var body = request.BodyObject;
            var user = store.Users.FirstOrDefault(u => Json.Is(u["UserName"], Json.Text(body["UserName"])));
            if (user == null)
                throw new ApiError(400, "User not found.", "UserNotFound");
            if (Json.Text(user["Password"]) != Json.Text(body["Password"]))
                throw new ApiError(400, "The request is invalid.", modelState: new JsonObject { ["model"] = new JsonArray("The user name or password is incorrect.") });

            var token = NewToken();
            var twoFactor = user["TwoFactorType"] != null;
            sessions[token] = new Session { User = user, Verified = !twoFactor };
            return twoFactor
                ? new Reply { Status = 409, Body = JsonValue.Create("RequiresVerification"), Cookie = TwoFactorCookie + "=" + token }
                : new Reply { Body = JsonValue.Create("Logged in"), Cookie = AppCookie + "=" + token };
        }

        /// <summary>"Sends" the two-factor code: the server writes it to its log.</summary>
        private Reply SendCode(Request request)
        {
            request.Session.Code = RandomNumberGenerator.GetInt32(1000000).ToString("D6");
            var userName = Json.Text(request.Session.User["UserName"]);
            Log($"two-factor code for {userName}: {request.Session.Code}");
            return Ok(JsonValue.Create($"The code was sent to {userName}."));
        }

        private Reply VerifyCode(Request request)
        {
            var session = request.Session;
            if (session.Code == null || Json.Text(request.BodyObject["Code"])?.Trim() != session.Code)
                throw new ApiError(400, "The code is not valid.");
            foreach (var old in sessions.Where(s => s.Value == session).Select(s => s.Key).ToList())
                sessions.Remove(old);
            var token = NewToken();
            sessions[token] = new Session { User = session.User, Verified = true };
            return new Reply { Body = JsonValue.Create("Logged in"), Cookie = AppCookie + "=" + token };
        }

        /// <summary>The user as the program reads it (no password), with the rights in the company when one is given.</summary>
        private static JsonObject UserInfo(JsonObject user, CompanyData company)
        {
            var info = new JsonObject();
            foreach (var (name, value) in user.Where(p => p.Key != "Password" && p.Key != "TwoFactorType" && p.Key != "Companies" && p.Key != "Rights"))
                info[name] = value?.DeepClone();
            if (company == null)
                return info;
            var rights = user["Rights"]?[company.Guid.ToString()]?.DeepClone().AsObject() ?? new JsonObject();
            var userGuid = Json.Guid(user["Guid"]).Value;
            var rightsGuid = new Guid(MD5.HashData(userGuid.ToByteArray().Concat(company.Guid.ToByteArray()).ToArray())).ToString();
            rights["Guid"] = rightsGuid;
            rights["UserGuid"] = userGuid.ToString();
            rights["CompanyGuid"] = company.Guid.ToString();
            rights["WarehouseRights"] ??= new JsonArray();
            foreach (var warehouseRight in rights["WarehouseRights"].AsArray())
                warehouseRight["UserCompanyRightsGuid"] = rightsGuid;
            info["UserCompanyRights"] = rights;
            return info;
        }

        /// <summary>The count of each limited agenda's records that the server holds, with the data file's limit.</summary>
        private static Reply RecordCounts(Request request)
        {
            var counts = new JsonObject { ["IsCompanyCreatedBeforeLimitsChange"] = false };
            foreach (var (agenda, list) in Agendas)
                if (request.Company.RecordLimits[agenda] is JsonNode max)
                    counts[agenda] = new JsonObject { ["CurrentCount"] = request.Company[list].Records.Count, ["MaxCount"] = max.DeepClone() };
            return Ok(counts);
        }

        private static bool Changed(Record record, Request request) => !(record.Modified <= Json.Date(request.Q("ModifiedDate")));

        /// <summary>The series of the document type valid on the date (and of the cash register when one is asked for).</summary>
        private static Record FindSeries(Request request)
        {
            var date = (Json.Date(request.Q("Date")) ?? request.Time).Date;
            var cashRegister = Json.Guid(request.Q("CashRegisterGuid"));
            return request.Company["NumericalSeries"].Records.FirstOrDefault(x => Json.Is(x.Data["DocumentType"], request.Q("DocumentType"))
                    && Json.Date(x.Data["ValidFrom"])?.Date <= date && date <= Json.Date(x.Data["ValidTo"])?.Date
                    && (cashRegister == null || Json.Guid(x.Data["CashRegisterGuid"]) == cashRegister))
                ?? throw new ApiError(400, "The company has no numerical series for this document.", "NumericalSerieDefinitionNotExist");
        }

        /// <summary>The device numbered a document of the series offline: the series' next number moves on to what it sent.</summary>
        private Reply NextDocumentNumber(Request request)
        {
            var body = request.BodyObject;
            var guid = Json.Guid(body["NumericalSerieDocumentGuid"]);
            var series = request.Company["NumericalSeries"].Records.FirstOrDefault(x => x.Guid == guid)
                ?? throw new ApiError(404, "The numerical series does not exist.", "NumericalSerieDocumentNotFound");
            if (Json.Text(series.Data["IsOnline"]) == "true")
                throw new ApiError(400, "An online numerical series is numbered by the server.", "CanNotChangeNextDocumentNumberOfOnlineNumericalSerie");
            var data = series.Data.DeepClone().AsObject();
            data["DocumentNumberOrder"] = Math.Max(Json.Number(data["DocumentNumberOrder"]), Json.Number(body["NextDocumentNumber"]));
            var stored = store.Put(request.Company["NumericalSeries"], data, request.Time).Data;
            RecordDevice(request, new[] { DeviceSeries(stored) });
            return Ok(stored.DeepClone());
        }

        /// <summary>A series as a device holds it: its document type for a description, its next number and format.</summary>
        private static JsonObject DeviceSeries(JsonObject series)
        {
            string prefix = Json.Text(series["PrefixNumber"]), suffix = Json.Text(series["SuffixNumber"]), format = Json.Text(series["DocumentNumberOrderFormat"]);
            return new JsonObject
            {
                ["Guid"] = series["NsDocumentGuid"]?.DeepClone(),
                ["Description"] = series["DocumentType"]?.DeepClone(),
                ["ValidFrom"] = series["ValidFrom"]?.DeepClone(),
                ["ValidTo"] = series["ValidTo"]?.DeepClone(),
                ["DocumentNumberOrder"] = series["DocumentNumberOrder"]?.DeepClone(),
                ["NextDocumentNumber"] = prefix + Json.Number(series["DocumentNumberOrder"]).ToString(format) + suffix,
                ["DocumentNumberFormat"] = prefix + format + suffix,
                ["IsOnline"] = series["IsOnline"]?.DeepClone(),
                ["CashRegisterGuid"] = series["CashRegisterGuid"]?.DeepClone(),
                ["ModifiedDate"] = series["ModifiedDate"]?.DeepClone(),
            };
        }

        /// <summary>The device that asked, with the series it numbered from (those it held before, and the ones given).</summary>
        private void RecordDevice(Request request, JsonObject[] series)
        {
            var installation = request.Http.Request.Headers["InstallationGuid"].ToString();
            var headers = request.Http.Request.Headers;
            var held = request.Company.Devices.TryGetValue((request.UserGuid, installation), out var known) ? known["NumericalSeriesList"].AsArray().Select(x => x.AsObject()) : Enumerable.Empty<JsonObject>();
            request.Company.Devices[(request.UserGuid, installation)] = new JsonObject
            {
                ["NumericalSeriesList"] = Array(held.Where(x => series.All(y => Json.Guid(y["Guid"]) != Json.Guid(x["Guid"]))).Concat(series)),
                ["Guid"] = (Json.Guid(installation) ?? Guid.NewGuid()).ToString(),
                ["InstallationGuid"] = installation,
                ["DeviceOs"] = headers["Platform"].ToString(),
                ["DeviceOsVersion"] = headers["Release"].ToString(),
                ["DeviceManufacturer"] = headers["Manufacturer"].ToString(),
                ["DeviceModel"] = headers["Model"].ToString(),
            };
        }

        private static IEnumerable<JsonObject> OtherDevices(Request request) => request.Company.Devices
            .Where(d => d.Key.User == request.UserGuid && d.Key.Installation != request.Http.Request.Headers["InstallationGuid"].ToString()
                && d.Key.Installation != request.Id)
            .Select(d => d.Value);

        /// <summary>
        /// The routes of the entity lists, by the alias table: changes since a date (paged by take and skip,
        /// or by row id on ".../modifiedsince"), deletions since a date, one by its Guid, put, delete,
        /// several by their Guids (".../list"), and the liquidations of one document (?InvoiceGuid=).
        /// </summary>
        private Reply Generic(Request request)
        {
            var segments = request.Segments;
            var last = segments[^1];
            var parent = string.Join("/", segments.Take(segments.Length - 1));
            var method = request.Method;
            string basePath = parent, op = null;
            Guid? guid = segments.Length > 1 ? Json.Guid(last) : null;
            if (guid != null)
                op = method == "GET" ? "G" : method == "DELETE" ? "X" : null;
            else if (method == "GET" && last == "deleted")
                op = "D";
            else if (method == "GET" && last.StartsWith("alldeleted"))
                (op, basePath) = ("D", request.Path);
            else if (method == "GET" && last == "modifiedsince")
                op = "Mr";
            else if (method == "POST" && last == "list")
                op = "L";
            else if (method == "GET" || method == "PUT")
                (op, basePath) = (method == "PUT" ? "P" : request.Q("InvoiceGuid") != null ? "Q" : "M", request.Path);

            if (op == null || !Aliases.TryGetValue(basePath, out var name))
                throw new ApiError(404, $"No route: {method} /api/{request.Path}");
            var collection = request.Company[name];
            switch (op)
            {
                case "M":
                    var from = Json.Date(request.Q("DateFrom"));
                    var changed = collection.Records.Where(x => Changed(x, request) && !(Json.Date(x.Data["Date"]) < from))
                        .OrderBy(x => x.Modified).ThenBy(x => x.Guid).Skip(int.TryParse(request.Q("Skip"), out var skip) ? skip : 0);
                    return Ok(Array((int.TryParse(request.Q("Take"), out var take) ? changed.Take(take) : changed).Select(x => x.Data)));
                case "Mr":
                    var lastRowId = long.TryParse(request.Q("LastRowId"), out var id) ? id : 0;
                    return Ok(Array(collection.Records.Where(x => Changed(x, request) && x.RowId > lastRowId).OrderBy(x => x.RowId)
                        .Take(int.TryParse(request.Q("Size"), out var size) ? size : int.MaxValue)
                        .Select(x => new JsonObject { ["RowId"] = x.RowId, ["Data"] = x.Data.DeepClone() })));
                case "D":
                    return Ok(Array(collection.Deletions.Where(d => !(d.Deleted <= Json.Date(request.Q("ModifiedDate")))).Select(d => JsonValue.Create(d.Guid))));
                case "G":
                    return Ok((collection.Find(guid.Value) ?? throw NotFound()).Data.DeepClone());
                case "Q":
                    var document = Json.Guid(request.Q("InvoiceGuid"));
                    return Ok(Array(collection.Records.Where(x => Json.Guid(x.Data["InvoiceGuid"]) == document).Select(x => x.Data)));
                case "P":
                    var entity = request.Body as JsonObject ?? throw new ApiError(400, "The request is invalid.");
                    // A cash transaction under the number of another of the company's cash transactions is refused.
                    if (name == "CashTransaction" && Json.Text(entity["DocumentNumber"]) is string number
                        && collection.Records.Any(x => x.Guid != Json.Guid(entity["Guid"]) && Json.Text(x.Data["DocumentNumber"]) == number))
                        throw new ApiError(400, "A document with this number already exists.", "DocumentDocumentNumberExists");
                    var stored = store.Put(collection, entity, request.Time).Data.DeepClone();
                    UpdateSources(request.Company, name, request.Time);
                    if (name == "CashTransaction")
                        LiquidateBy(request.Company, Json.Guid(stored["Guid"]).Value, (JsonObject)stored, request.Time);
                    return Ok(stored);
                case "X":
                    if (!store.Delete(collection, guid.Value, request.Time))
                        throw NotFound();
                    UpdateSources(request.Company, name, request.Time);
                    if (name == "CashTransaction")
                        LiquidateBy(request.Company, guid.Value, null, request.Time);
                    return Ok(null);
                default:
                    var guids = request.BodyObject["EntityGuidList"]?.AsArray().Select(g => Json.Guid(g)).ToHashSet() ?? new HashSet<Guid?>();
                    return Ok(new JsonObject { ["EntityList"] = Array(collection.Records.Where(x => guids.Contains(x.Guid)).Select(x => x.Data)) });
            }
        }

        private static ApiError NotFound() => new ApiError(404, "The record does not exist.", "EntityNotFound");

        partial void AddHelperRoutes(Dictionary<string, (Access, Func<Request, Reply>)> routes);
    }
}
