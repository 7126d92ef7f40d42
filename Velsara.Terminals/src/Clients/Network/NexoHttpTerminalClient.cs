/*
 * Exchanges JSON with a terminal over plain HTTP in two calls that share state. SendRequest wraps
 * the request under SaleToPOIRequest, posts it to the stored address and port, and keeps both the
 * HTTP reply and the request's message category. ReceiveResponse must follow it: it reads that
 * stored reply, takes SaleToPOIResponse, and picks the payment or diagnosis part by the stored
 * category. A second SendRequest before ReceiveResponse replaces the stored reply.
 */
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Velsara.Terminals.Enums.Sunmi;
using Velsara.Terminals.Models.Log;
using Velsara.Terminals.Models.Requests.Nexo;
using Velsara.Terminals.Models.Responses.Nexo;

namespace Velsara.Terminals.Clients.Network
{
    internal class NexoHttpTerminalClient : TerminalClientBase<NexoRequestBase, NexoTerminalResponse, NexoResponseContainer>
    {
        /// <summary>
        /// Replaced on every SendRequest; if the post throws, it is left as an empty message.
        /// </summary>
        private HttpResponseMessage ResponseMessage { get; set; }

        /// <summary>
        /// Set at send time so that ReceiveResponse knows which part of the reply to read.
        /// </summary>
        private SunmiMessageCategoryEnum SunmiMessageCategory { get; set; }

        protected override CommunicationTypeEnum CommunicationType => CommunicationTypeEnum.HttpClient;
        
        public async Task<NexoResponseContainer> ReceiveResponse()
        {
            var responseContainer = new NexoResponseContainer();

            string result = await ResponseMessage.Content.ReadAsStringAsync().ConfigureAwait(false);
            // Nothing here catches read or parse exceptions, so they reach the caller.
            var response = JsonConvert.DeserializeObject<NexoResponse>(result).SaleToPOIResponse;

            // Any category other than Payment or Diagnosis returns a container whose Response was
            // never set.
            switch (SunmiMessageCategory)
            {
                case SunmiMessageCategoryEnum.Payment:
                    responseContainer = FillResponseContainer(responseContainer, response.PaymentResponse.Response);
                    break;
                case SunmiMessageCategoryEnum.Diagnosis:
                    responseContainer = FillResponseContainer(responseContainer, response.DiagnosisResponse.Response);
                    break;
            }

            return responseContainer;
        }

        private NexoResponseContainer FillResponseContainer(NexoResponseContainer responseContainer, Models.Responses.Nexo.Response response)
        {
            // Success is true only for the exact, case-sensitive Result text "Success";
            // AdditionalResponse becomes the user message unchanged.
            responseContainer.Response = new NexoTerminalResponse
            {
                Success = response.Result == "Success",
                ResponseMessageForUser = response.AdditionalResponse
            };
            return responseContainer;
        }

        public async Task<bool> SendRequest(NexoRequestBase request)
        {
            ResponseMessage = new HttpResponseMessage();
            SunmiMessageCategory = request.SunmiMessageCategory;

            // The anonymous wrapper gives the body a single top-level SaleToPOIRequest property.
            var content = new StringContent(JsonConvert.SerializeObject(new { SaleToPOIRequest = request}), Encoding.UTF8, "application/json");
            
            var url = string.Format("http://{0}:{1}", IpAddress, Port);

            var client = new HttpClient();

            // Every request carries the same fixed Basic authorization value.
            client.DefaultRequestHeaders.Authorization =
                new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", "dXNlcjpwYXNz");

            // Any exception from the post, such as a refused connection, is reduced to false with
            // no detail kept.
            try
            {
                ResponseMessage = await client.PostAsync(url, content).ConfigureAwait(false);
            }
            catch
            {
                return false;
            }

            // A non-2xx status also gives false, but that reply stays stored in ResponseMessage.
            return ResponseMessage.IsSuccessStatusCode;
        }
    }
}
