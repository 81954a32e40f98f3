using System;
using System.Collections.Generic;

namespace FluxCore.Adaptors
{
    /// <summary>
    /// A request for a resource under a RestClient's base URL: its method, query parameters and
    /// body.
    /// </summary>
    public class RestRequest
    {
        public readonly string Resource;
        public readonly Method Method;
        public readonly List<KeyValuePair<string, string>> QueryParameters = new List<KeyValuePair<string, string>>();
        public string Body;
        public string ContentType;

        public RestRequest(string resource, Method method = Method.GET)
        {
            Resource = resource;
            Method = method;
        }

        public void AddQueryParameter(string name, string value)
        {
            QueryParameters.Add(new KeyValuePair<string, string>(name, value));
        }

        /// <summary>A RequestBody parameter is the body; its name is the content type.</summary>
        public void AddParameter(string name, object value, ParameterType type)
        {
            ContentType = name;
            Body = Convert.ToString(value);
        }
    }
}
