/*
 * Runs the container's syncable entity API clients against a LocalServer that records every
 * request and answers through the swappable reply delegate. Each test sets reply before calling
 * the client, then checks the requests the server saw and the response the client built. The tests
 * cover routes and bodies for put, list, deleted, list-by-GUID and delete calls, how error bodies
 * become error types and codes, and how a refused login is renewed once. xUnit creates a new
 * instance for each test, so each test gets its own server and request list.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.SyncableEntities;
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Services;
using ServiceStack;
using Enterprise.Tests.Core;
using Xunit;

namespace Enterprise.Tests.Core.DataAccess
{
    [Collection(StartedProgramCollection.Name)]
    public class ApiClientTests : IDisposable
    {
        private readonly LocalServer server;
        /// <summary>
        /// The server's lambda reads this on every request, so a test can change the answer between
        /// calls. The default answers status 200 with an empty JSON object.
        /// </summary>
        private Func<LocalServer.Request, (int, string)> reply = _ => (200, "{}");

        public ApiClientTests(StartedProgram program)
        {
            server = new LocalServer(request => reply(request)).PointTheProgramHere();
        }

        /// <summary>
        /// Stops the server after each test.
        /// </summary>
        public void Dispose() => server.Dispose();

        /// <summary>
        /// Resolved on every use, so it always follows the program's current registration.
        /// </summary>
        private static ISyncableEntityApiClient<BusinessPartner> Client => Mvx.IoCProvider.Resolve<ISyncableEntityApiClient<BusinessPartner>>();

        [Fact]
        public async Task AnEntityIsPutToItsRouteAsTheBareEntity_TheServersCopyAndTimeComeBack()
        {
            var partner = new BusinessPartner { Guid = Guid.NewGuid(), CompanyName = "Local Partner" };
            // Echoes the sent body with the name changed, so the response shows that the server's
            // copy comes back rather than the local object.
            reply = request => (200, request.Body.Replace("Local Partner", "Server Partner"));

            var response = await Client.PutEntity(partner);

            var sent = Assert.Single(server.Requests);
            Assert.Equal("PUT", sent.Method);
            Assert.Equal("/businesspartner", sent.Path);
            // The body opens as a JSON object and has no Data property, so the entity is sent
            // unwrapped.
            Assert.StartsWith("{", sent.Body);
            Assert.DoesNotContain("\"Data\"", sent.Body);
            Assert.Contains("Local Partner", sent.Body);
            Assert.True(response.IsSuccess);
            Assert.Equal(partner.Guid, response.Data.Guid);
            Assert.Equal("Server Partner", response.Data.CompanyName);
            // The response carries the time the server sent with its reply.
            Assert.Equal(server.ServerTime, response.ServerTime);
        }

        [Fact]
        public async Task ListsAreAskedWithTheirParametersInTheQuery_GuidListsArePostedInTheBody_ADeleteNamesTheGuidInItsRoute()
        {
            // The deleted-list route answers one empty GUID, any POST answers an empty EntityList,
            // and every other request gets an empty array.
            reply = request => (200, request.Path == "/businesspartner/deleted" ? "[\"" + Guid.Empty + "\"]" : request.Method == "POST" ? "{\"EntityList\":[]}" : "[]");
            var partnerGuid = Guid.NewGuid();

            var changes = await Client.GetModifiedEntityList(new DateTimeOffset(2026, 5, 1, 0, 0, 0, TimeSpan.Zero), 500, 1000);
            var deletes = await Client.GetDeletedEntityList(null);
            var vouchers = await Mvx.IoCProvider.Resolve<ISyncableEntityApiClient<SaleVoucher>>().GetEntityListByGuids(new[] { partnerGuid });
            var delete = await Client.DeleteEntity(partnerGuid);

            Assert.True(changes.IsSuccess && deletes.IsSuccess && vouchers.IsSuccess && delete.IsSuccess);
            Assert.Equal(Guid.Empty, Assert.Single(deletes.Data));
            Assert.Empty(vouchers.Data.EntityList);
            // Assert.Collection also checks count and order, so the four requests must arrive in
            // the order the calls were made.
            Assert.Collection(server.Requests,
                get =>
                {
                    Assert.Equal("GET /businesspartner", get.Method + " " + get.Path);
                    Assert.Contains("ModifiedDate=2026-05-01", get.Query);
                    Assert.Contains("Take=500", get.Query);
                    Assert.Contains("Skip=1000", get.Query);
                },
                get => Assert.Equal("GET /businesspartner/deleted", get.ToString()),
                post =>
                {
                    Assert.Equal("POST /salevoucher/list", post.ToString());
                    // Dashes are stripped from the body, so the GUID matches in its "N" form
                    // whatever format the serializer writes.
                    Assert.Contains("\"EntityGuidList\":[\"" + partnerGuid.ToString("N"), post.Body.Replace("-", string.Empty));
                },
                delete => Assert.Equal($"DELETE /businesspartner/{partnerGuid.ToString("N")}", delete.Method + " " + delete.Path.Replace("-", string.Empty)));
        }

        [Fact]
        public async Task AnErrorBodyBecomesTheResponsesError_ABodyThatIsNoErrorGivesTheServiceError()
        {
            // A body with ExceptionType maps to that error code, and the <br/> in its message
            // becomes a line break.
            reply = _ => (409, "{\"ExceptionType\":\"RecordLockedPhSync\",\"Message\":\"Locked<br/>by the office\"}");
            var locked = await Client.PutEntity(new BusinessPartner { Guid = Guid.NewGuid() });

            reply = _ => (400, "{\"Message\":\"COMPANY_NOT_FOUND\"}");
            var companyGone = await Client.GetDeletedEntityList(null);

            // A body that is not JSON gives OtherException with the general service message and
            // keeps the WebServiceException with its 404.
            reply = _ => (404, "<html>not found</html>");
            var notJson = await Client.GetDeletedEntityList(null);

            Assert.False(locked.IsSuccess);
            Assert.Equal(SyncErrorTypeEnum.ApiError, locked.ErrorType);
            Assert.Equal(ErrorCode.RecordLockedPhSync, locked.ApiErrorCode);
            Assert.Equal("Locked" + Environment.NewLine + "by the office", locked.ErrorMessage);
            Assert.Equal(ErrorCode.CompanyNotFound, companyGone.ApiErrorCode);
            Assert.Equal(SyncErrorTypeEnum.OtherException, notJson.ErrorType);
            Assert.Equal(SharedStrings.ErrorService, notJson.ErrorMessage);
            Assert.Equal(404, Assert.IsType<WebServiceException>(notJson.Exception).StatusCode);
        }

        [Fact]
        public async Task ARefusedLoginIsRenewedOnceAndTheRequestSentAgain_ASecondRefusalAsksToSignInAgain()
        {
            const string Denied = "{\"Message\":\"Authorization has been denied for this request.\"}";
            var refusals = 1;
            // refusals-- > 0 answers 401 while the count is positive and decrements it after each
            // check. With 1, the first GET is refused, a login is posted, and the retried GET
            // succeeds: three requests.
            reply = request => request.Path == "/account/login" ? (200, "\"OK\"") : refusals-- > 0 ? (401, Denied) : (200, "[]");

            var renewed = await Client.GetDeletedEntityList(null);

            Assert.True(renewed.IsSuccess);
            Assert.Equal(new[] { "GET /businesspartner/deleted", "POST /account/login", "GET /businesspartner/deleted" }, server.Requests.Select(r => r.Method + " " + r.Path));

            // With 2, both the first GET and its retry after login are refused, and no third
            // attempt follows, so the total reaches six.
            refusals = 2;
            var refused = await Client.GetDeletedEntityList(null);

            Assert.Equal(6, server.Requests.Count);
            Assert.Equal(ErrorCode.Unauthorized, refused.ApiErrorCode);
            Assert.Equal(SharedStrings.LoginHasExpiredOnTheServerSignInAgain, refused.ErrorMessage);
        }
    }
}
