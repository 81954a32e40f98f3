using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace FluxCore.Adaptors
{
    /// <summary>
    /// Sends RestRequests to a back-end over HTTP. The answer comes back through the callback on
    /// the frame loop; a request that gets no answer within RequestTimeout (no server, or none
    /// answering) never calls back, so the caller's own wait runs out.
    /// </summary>
    public class RestClient
    {
        public static readonly TimeSpan RequestTimeout = TimeSpan.FromSeconds(5);

        private static readonly HttpClient Http = new HttpClient { Timeout = RequestTimeout };

        private readonly string _baseUrl;

        public RestClient(string baseUrl)
        {
            _baseUrl = baseUrl.TrimEnd('/');
        }

        public void ExecuteAsync(RestRequest request, Action<RestResponse> callback)
        {
            HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(request.Method.ToString()), GetUrl(request));
            if (request.Body != null)
            {
                message.Content = new StringContent(request.Body, Encoding.UTF8, request.ContentType);
            }
            RestCallbackRunner.Instance.Add(Task.Run(() => Send(message)), callback);
        }

        private string GetUrl(RestRequest request)
        {
            string url = _baseUrl + "/" + request.Resource.TrimStart('/');
            if (request.QueryParameters.Count > 0)
            {
                url += "?" + string.Join("&", request.QueryParameters.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? "")));
            }
            return url;
        }

        /// <summary>The answer, or null when none came.</summary>
        private static async Task<RestResponse> Send(HttpRequestMessage message)
        {
            try
            {
                using (HttpResponseMessage answer = await Http.SendAsync(message).ConfigureAwait(false))
                {
                    return new RestResponse
                    {
                        StatusCode = (HttpStatusCode)answer.StatusCode,
                        Content = await answer.Content.ReadAsStringAsync().ConfigureAwait(false)
                    };
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException)
            {
                return null;
            }
        }
    }
}
