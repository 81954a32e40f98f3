/*
 * Untyped client for a single contents endpoint, addressed by type and itemId rather than by path.
 * Get narrows the query with type and itemId only when they are non-empty. Post and Put send a
 * caller-built JSON string as the body, and Delete always sends both keys. Every response body
 * goes to the one callback whatever its status, so callers must tell success from failure by the
 * text itself.
 */
using FluxCore.Adaptors;
using Newtonsoft.Json;
using System;

public class GenericBackendHelper
{
    const String BaseUrl = "https://content-beta.example/";

    const String BaseEndPoint = "/api/contents";


    const string TYPE = "type";
    const string ITEMID = "itemId";

    /// <summary>
    /// One client per instance; ContentApiRequester keeps a single static instance of this helper.
    /// </summary>
    public RestClient restClient;

    public GenericBackendHelper()
    {
        restClient = new RestClient(FluxCore.FluxManager.Instance.getSettings("ContentServerUrl", BaseUrl));
    }

    /// <summary>
    /// With neither filter, the request asks for the whole collection.
    /// </summary>
    public void Get(Action<String> callback)
    {
        Get(null, null, callback);
    }

    public void Get(string type, Action<String> callback)
    {
        Get(type, null, callback);
    }

    /// <summary>
    /// Reorders the arguments to reach the private overload, whose optional parameters hold the
    /// filters.
    /// </summary>
    public void Get(string type, string itemId, Action<String> callback)
    {
        Get(callback, type, itemId);
    }

    void Get(Action<String> callback, string type = null, string itemId = null)
    {
        var request = new RestRequest(BaseEndPoint);
        if (!string.IsNullOrEmpty(type))
        {
            request.AddQueryParameter(TYPE, type);

        }
        if (!string.IsNullOrEmpty(itemId))
        {
            request.AddQueryParameter(ITEMID, itemId);
        }

        restClient.ExecuteAsync(request, response =>
        {
            callback(response.Content);
        });
    }

    public void Post(String PostBody, Action<String> callback)
    {
        var request = new RestRequest(BaseEndPoint, Method.POST);
        if (PostBody != null)
        {
            request.AddParameter("application/json", PostBody, ParameterType.RequestBody);
        }
        restClient.ExecuteAsync(request, response =>
        {
            callback(response.Content);
        });
    }

    public void Put(String PostBody, Action<String> callback)
    {
        var request = new RestRequest(BaseEndPoint, Method.PUT);
        if (PostBody != null)
        {
            request.AddParameter("application/json", PostBody, ParameterType.RequestBody);
        }
        restClient.ExecuteAsync(request, response =>
        {
            callback(response.Content);
        });
    }

    public void Delete(string type, string itemId, Action<String> callback)
    {
        var request = new RestRequest(BaseEndPoint, Method.DELETE);
        // Both keys are added even when null or empty, unlike in Get.
        request.AddQueryParameter(TYPE, type);
        request.AddQueryParameter(ITEMID, itemId);
        restClient.ExecuteAsync(request, response =>
        {
            callback(response.Content);
        });
    }
}
