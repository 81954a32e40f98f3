/*
 * Wraps a REST client for a content server and offers generic Get, Post, Put and Delete calls that
 * parse a JSON response body into a typed object. Each call builds a request for a relative path
 * and appends alternating name and value query arguments through AddQueryList. It then runs the
 * request asynchronously and sends the body to the success or the error callback depending on the
 * status code. Get goes through GetRaw, while Post, Put and Delete repeat the same status test
 * inline. CommonResponse and IntListResponse are the shared envelope types that derived helpers
 * deserialize into.
 */
using FluxCore.Adaptors;
using FluxCore;
using System;
using System.Collections.Generic;

public class BaseContentHelper
{
    /// <summary>
    /// Used only when the settings lookup has no ContentServerUrl entry.
    /// </summary>
    protected const String BaseUrl = "https://content-beta.example";

    /// <summary>
    /// Created once per helper instance and shared by every request that instance sends.
    /// </summary>
    protected RestClient restClient;
    public BaseContentHelper()
    {
        // FluxManager.Instance must exist when a helper is constructed, because the server address
        // is read here once and not for each request.
        restClient = new RestClient(FluxManager.Instance.getSettings("ContentServerUrl", BaseUrl));
    }
    /// <summary>
    /// The body is parsed as T only after GetRaw has judged the status a success; the error
    /// callback still receives the raw string.
    /// </summary>
    public void Get<T>(string path, Action<T> callback, Action<string> error, params string[] queryList)
    {
        GetRaw(path, (body) =>
        {
            callback(JsonSupport.LoadFromString<T>(body));
        } , error, queryList);
    }

    /// <summary>
    /// queryList is read in pairs, so a caller passes "name", "value", "name2", "value2".
    /// </summary>
    public void GetRaw(string path, Action<String> callback, Action<string> error, params string[] queryList)
    {
        var request = new RestRequest(path);
        request.AddQueryList(queryList);
        restClient.ExecuteAsync(request, response =>
        {
            // Any status below 400 counts as success, including redirects; zero, where the client
            // reports no status, is a failure.
            if (response.StatusCode != 0 && response.StatusCode < (FluxCore.Adaptors.HttpStatusCode)400)
            {
                callback(response.Content);
            }
            else
            {
                error(response.Content);
            }
        });
    }
    
    public void Post<T>(string path, object PostBody, Action<T> callback, Action<string> error, params string[] queryList)
    {
        var request = new RestRequest(path, Method.POST);
        request.AddQueryList(queryList);
        // A null body sends the POST with no payload; otherwise the object is serialized to JSON
        // and sent as the request body with that content type.
        if (PostBody != null)
        {
            request.AddParameter("application/json", JsonSupport.Serialize(PostBody), ParameterType.RequestBody);
        }
        restClient.ExecuteAsync(request, response =>
        {
            if (response.StatusCode != 0 && response.StatusCode < (FluxCore.Adaptors.HttpStatusCode)400)
            {
                callback(JsonSupport.LoadFromString<T>(response.Content));
            }
            else
            {
                error(response.Content);
            }
        });
    }

    public void Put<T>(string path, object PostBody, Action<T> callback, Action<string> error, params string[] queryList)
    {
        var request = new RestRequest(path, Method.PUT);
        request.AddQueryList(queryList);
        if (PostBody != null)
        {
            request.AddParameter("application/json", JsonSupport.Serialize(PostBody), ParameterType.RequestBody);
        }
        restClient.ExecuteAsync(request, response =>
        {
            if (response.StatusCode != 0 && response.StatusCode < (FluxCore.Adaptors.HttpStatusCode)400)
            {
                callback(JsonSupport.LoadFromString<T>(response.Content));
            }
            else
            {
                error(response.Content);
            }
        });
    }

    /// <summary>
    /// Sends no body, but the response is still parsed as T, so callers pass an envelope type such
    /// as CommonResponse.
    /// </summary>
    public void Delete<T>(string path, Action<T> callback, Action<string> error, params string[] queryList)
    {
        var request = new RestRequest(path, Method.DELETE);
        request.AddQueryList(queryList);

        restClient.ExecuteAsync(request, response =>
        {
            if (response.StatusCode != 0 && response.StatusCode < (FluxCore.Adaptors.HttpStatusCode)400)
            {
                callback(JsonSupport.LoadFromString<T>(response.Content));
            }
            else
            {
                error(response.Content);
            }
        });
    }
}

static class RestRequestExt
{
    /// <summary>
    /// Takes each name from an even index and its value from the next odd index. With an odd
    /// length, integer division drops the last name, so five entries give two parameters. The
    /// array's Length is read, so it must not be null; an empty params list simply adds nothing.
    /// </summary>
    public static void AddQueryList(this RestRequest request, string[] queryList)
    {
        for (int i = 0; i < queryList.Length / 2; i++)
        {
            request.AddQueryParameter(queryList[(2 * i)], queryList[(2 * i) + 1]);
        }
    }
}

/// <summary>
/// Response envelope shared by the content endpoints, holding an error flag and a message; derived
/// types add a typed data field.
/// </summary>
public class CommonResponse
{
    public bool error;
    public string message;
}

public class IntListResponse : CommonResponse
{
    /// <summary>
    /// Holds the integers returned by update calls; ContentCutsceneHelper.Put reads its first
    /// element.
    /// </summary>
    public List<int> data;

}
