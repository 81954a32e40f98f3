/*
 * Calls the content server through LevelApiRequester over HTTP, starting a server for each test
 * instance and stopping it in Dispose. Errors and exceptions logged by Unity are gathered in
 * _errors by a handler added in the constructor and removed in Dispose. The test can then assert
 * that normal calls log nothing and that a missing level logs one error. Each request completes
 * within one engine frame and reports through its callback.
 */
using System.Collections.Generic;
using ContentBackend;
using UnityEngine;
using UnityEngine.Headless;
using Xunit;

/// <summary>
/// The level tools' content back-end, reached over HTTP: the test starts the back-end stand-in on
/// the port the game's settings point at. (The editor's use of it is in CutsceneEditorTests.)
/// </summary>
public class ContentBackendTests : EngineTest, System.IDisposable
{
    /// <summary>
    /// As a field initializer, this starts a fresh server before the constructor body runs.
    /// </summary>
    private readonly ContentServer _server = ContentServer.Start();
    private readonly List<string> _errors = new List<string>();

    public ContentBackendTests()
    {
        Application.logMessageReceived += OnLog;
    }

    public new void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        _server.Dispose();
        base.Dispose();
    }

    private void OnLog(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Error || type == LogType.Exception)
            _errors.Add(condition);
    }

    [Fact]
    public void LevelsAreCreatedListedReadAndUpdated()
    {
        var requester = new LevelApiRequester();
        Level created = null;
        requester.Create("7", "Main", "A", "ali", "Hard", new Match3.LevelData { width = 5, height = 6, moveLimit = 20 }, level => created = level);
        Engine.RunFrames(1);
        // A level created with number 7 is named level7 and gets a positive id.
        Assert.True(created.id > 0);
        Assert.Equal("level7", created.name);

        List<Level> listed = null;
        requester.Read("7", "Main", "A", "ali", "Easy", list => listed = list);
        Engine.RunFrames(1);
        // Listing matches on every argument: Easy finds nothing, and Hard finds the one level.
        Assert.Empty(listed);
        requester.Read("7", "Main", "A", "ali", "Hard", list => listed = list);
        Engine.RunFrames(1);
        Assert.Equal(created.id, Assert.Single(listed).id);

        Level read = null;
        requester.Read(created.id, level => read = level);
        Engine.RunFrames(1);
        Assert.Equal(20, read.data.moveLimit);
        read.data.moveLimit = 25;
        requester.Update(read.id, read, level => { });
        Engine.RunFrames(1);
        requester.Read(created.id, level => read = level);
        Engine.RunFrames(1);
        Assert.Equal(25, read.data.moveLimit);
        Assert.Equal(created.id, read.id);
        Assert.Empty(_errors);

        // An id one past the created one does not exist: the callback never runs, so read keeps
        // its value and one not-found error is logged.
        requester.Read(created.id + 1, level => read = null);
        Engine.RunFrames(1);
        Assert.NotNull(read);
        Assert.Contains("not found", Assert.Single(_errors));
    }
}
