/*
 * Generic create, read, update and delete helper for typed content items, each identified by a
 * type and a name. Create and Update wrap the data in a ContentApiData envelope, serialize it with
 * Json.NET and send it through one static GenericBackendHelper. Results come back as raw response
 * strings.
 */
using Newtonsoft.Json;
using System;


public class ContentApiRequester<T>
{
    readonly static GenericBackendHelper _backendApi = new GenericBackendHelper();

    public ContentApiRequester()
    {

    }

    public void Create(string type, string name, T data, Action<string> callback)
    {
        string PostBody = JsonConvert.SerializeObject(new ContentApiData<T>(type, name, data));

        _backendApi.Post(PostBody, callback);
    }

    /// <summary>
    /// With no name, the request filters by type only, because GenericBackendHelper skips empty
    /// query values.
    /// </summary>
    public void Read(string type, string name = null, Action<string> callback = null)
    {
        _backendApi.Get(type, name, callback);
    }

    public void Update(string type, string name, T data, Action<string> callback)
    {
        string PostBody = JsonConvert.SerializeObject(new ContentApiData<T>(type, name, data));

        _backendApi.Put(PostBody, callback);
    }

    public void Delete(string type, string name, Action<string> callback)
    {
        _backendApi.Delete(type, name, callback);
    }
}
