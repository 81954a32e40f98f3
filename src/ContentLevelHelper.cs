/*
 * Typed client for the levels endpoint, layered on BaseContentHelper in the same way as the
 * cutscene helper. Each call selects LevelResponse or LevelListResponse, unwraps its data field
 * and passes that Level or list to the caller. Failures hand the raw response body to the error
 * callback.
 */
using FluxCore.Adaptors;
using System;
using System.Collections.Generic;

public class ContentLevelHelper : BaseContentHelper
{
    const String BaseEndPoint = "/api/levels";

    public ContentLevelHelper()
    {

    }

    public void Get(int id, Action<Level> callback, Action<string> error, params string[] queryList)
    {
        Get<LevelResponse>(BaseEndPoint + "/" + id, (response) =>
        {
            callback(response.data);
        }, error, queryList);
    }
    /// <summary>
    /// Fetches the collection path; any filters arrive as name and value pairs in queryList, the
    /// way LevelApiRequester.Read builds them.
    /// </summary>
    public void Get(Action<List<Level>> callback, Action<string> error, params string[] queryList)
    {
        Get<LevelListResponse>(BaseEndPoint, (response) =>
        {
            callback(response.data);
        }, error, queryList);
    }

    public void Post(Level PostBody, Action<Level> callback, Action<string> error, params string[] queryList)
    {
        Post<LevelResponse>(BaseEndPoint, PostBody, (response) =>
        {
            callback(response.data);
        }, error, queryList);
    }

    /// <summary>
    /// Unlike the cutscene update, the level update expects the updated Level back in the response
    /// envelope.
    /// </summary>
    public void Put(int id, Level PostBody, Action<Level> callback, Action<string> error, params string[] queryList)
    {
        Put<LevelResponse>(BaseEndPoint + "/" + id, PostBody, (levelResponse) =>
        {
            callback(levelResponse.data);
        }, error, queryList);
    }

    public void Delete(int id, Action<string> callback, Action<string> error, params string[] queryList)
    {
        Delete<CommonResponse>(BaseEndPoint + "/" + id, (response) =>
        {
            callback(response.message);
        }, error, queryList);
    }
}
