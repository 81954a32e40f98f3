using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FluxCore.Adaptors
{
    /// <summary>
    /// Runs the callbacks of RestClient requests on the frame loop, in the order they were sent.
    /// Each frame waits for the requests in flight (at most RestClient.RequestTimeout), so a
    /// back-end's answer comes on the frame after the request, however fast the frames run.
    /// </summary>
    public class RestCallbackRunner : SingletonComponent<RestCallbackRunner>
    {
        private readonly Queue<KeyValuePair<Task<RestResponse>, Action<RestResponse>>> _requests = new Queue<KeyValuePair<Task<RestResponse>, Action<RestResponse>>>();

        public void Add(Task<RestResponse> request, Action<RestResponse> callback)
        {
            _requests.Enqueue(new KeyValuePair<Task<RestResponse>, Action<RestResponse>>(request, callback));
        }

        private void Update()
        {
            for (int count = _requests.Count; count > 0; count--)
            {
                KeyValuePair<Task<RestResponse>, Action<RestResponse>> request = _requests.Dequeue();
                RestResponse response = request.Key.Result;
                if (response != null)
                {
                    request.Value(response);
                }
            }
        }
    }
}
