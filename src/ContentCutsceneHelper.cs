/*
 * Typed client for the cutscenes endpoint, built on BaseContentHelper's generic calls. Each method
 * picks the envelope type the server returns for that operation. It then hands the caller only
 * what it needs: the data object or list, a boolean for updates, or the message for deletes.
 */
using FluxCore.Adaptors;
using System;
using System.Collections.Generic;

public class ContentCutsceneHelper : BaseContentHelper
{
    const String BaseEndPoint = "/api/cutscenes";

    public ContentCutsceneHelper()
    {

    }

    /// <summary>
    /// Appends the id to the base path, for example /api/cutscenes/7.
    /// </summary>
    public void Get(int id, Action<CutsceneContent> callback, Action<string> error, params string[] queryList)
    {
        Get<CutsceneResponse>(BaseEndPoint + "/" + id, (response) =>
        {
            callback(response.data);
        }, error, queryList);
    }
    public void Get(Action<List<CutsceneContent>> callback, Action<string> error, params string[] queryList)
    {
        Get<CutsceneListResponse>(BaseEndPoint, (response) =>
        {
            callback(response.data);
        }, error, queryList);
    }

    public void Post(CutsceneContent PostBody, Action<CutsceneContent> callback, Action<string> error, params string[] queryList)
    {
        Post<CutsceneResponse>(BaseEndPoint, PostBody, (response) =>
        {
            callback(response.data);
        }, error, queryList);
    }

    /// <summary>
    /// The update answer is an integer list, and the callback receives true when its first entry is
    /// above zero. An empty list would throw inside the response handler when index 0 is read.
    /// </summary>
    public void Put(int id, CutsceneContent PostBody, Action<bool> callback, Action<string> error, params string[] queryList)
    {
        Put<IntListResponse>(BaseEndPoint + "/" + id, PostBody, (response) =>
        {
            callback(response.data[0] > 0);
        }, error, queryList);
    }

    /// <summary>
    /// Passes the server's message text to the caller rather than a parsed object.
    /// </summary>
    public void Delete(int id, Action<string> callback, Action<string> error, params string[] queryList)
    {
        Delete<CommonResponse>(BaseEndPoint + "/" + id, (response) =>
        {
            callback(response.message);
        }, error, queryList);
    }
}

/// <summary>
/// Cutscene record as sent and received; the data field carries the cutscene itself.
/// </summary>
public class CutsceneContent
{
    public int id;
    public string owner;
    public string name;
    public string group;
    public int status;
    public CutsceneData data;
}

public class CutsceneResponse : CommonResponse
{
    public CutsceneContent data;
}

public class CutsceneListResponse : CommonResponse
{
    public List<CutsceneContent> data;
}
