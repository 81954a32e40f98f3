/*
 * Runs two game components on the headless engine with no scene: the
 * PopupEnterState/PopupExitState animator behaviours and ItemHoldArrowController. The popup test
 * registers a JSON animator controller as a resource, loads it, puts counters on the behaviours'
 * callbacks and steps time to see when they fire. The arrow test builds four transparent parts,
 * starts the fade and checks the order, the timing, the promise and the teardown.
 */
using System.Collections.Generic;
using Assets.Scripts.Game.Utility;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.UI;
using Xunit;

/// <summary>First-commit classes that need only the engine, run as the game uses them.</summary>
public class EngineRunsGameCodeTests : EngineTest
{
    /// <summary>
    /// Popup_Enter and Popup_Exit each last 0.25 s and then move to Idle or Hidden. The behaviours
    /// attached to them are the ones GetBehaviour finds.
    /// </summary>
    private const string PopupController = @"{
      ""default"": ""Idle"",
      ""states"": [
        { ""name"": ""Idle"", ""length"": 1, ""loop"": true },
        { ""name"": ""Popup_Enter"", ""length"": 0.25, ""next"": ""Idle"", ""behaviours"": [ { ""type"": ""PopupEnterState"" } ] },
        { ""name"": ""Popup_Exit"", ""length"": 0.25, ""next"": ""Hidden"", ""behaviours"": [ { ""type"": ""PopupExitState"" } ] },
        { ""name"": ""Hidden"", ""length"": 1 }
      ]
    }";

    [Fact]
    public void PopupStateCallbacksFireWhenTheAnimatorLeavesTheState()
    {
        AddResource("Animations/Popup.controller", PopupController);
        var go = new GameObject("Popup");
        var animator = go.AddComponent<Animator>();
        animator.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Animations/Popup");
        int entered = 0, shown = 0, hidden = 0;
        animator.GetBehaviour<PopupEnterState>().StateEnter = () => entered++;
        animator.GetBehaviour<PopupEnterState>().StateExit = () => shown++;
        animator.GetBehaviour<PopupExitState>().StateExit = () => hidden++;

        animator.Play("Popup_Enter");
        Engine.RunFrames(1);
        // After one frame StateEnter has fired but StateExit has not.
        Assert.Equal((1, 0), (entered, shown));
        // 0.3 s runs past the 0.25 s length, so the state hands over to Idle and StateExit fires
        // once.
        Engine.RunSeconds(0.3f);
        Assert.Equal(1, shown);
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"));

        animator.Play("Popup_Exit");
        Engine.RunSeconds(0.1f);
        // At 0.1 s into the 0.25 s exit the callback is still pending; by 0.3 s it has fired once.
        Assert.Equal(0, hidden);
        Engine.RunSeconds(0.2f);
        Assert.Equal(1, hidden);
    }

    [Fact]
    public void HoldArrowPartsFadeInOneAfterAnotherThenThePromiseResolves()
    {
        var arrow = new GameObject("ItemHoldArrow").AddComponent<ItemHoldArrowController>();
        for (int i = 0; i < 4; i++) {
            var part = new GameObject("Part" + i, typeof(RectTransform)).AddComponent<Image>();
            part.transform.SetParent(arrow.transform);
            part.color = new Color(1f, 1f, 1f, 0f);
            arrow.partList.Add(part);
        }
        bool done = false;
        arrow.StartAnimation().Then(() => done = true);

        // At 0.2 s the first part is fully opaque while the last has barely started, so the parts
        // fade in one after another.
        Engine.RunSeconds(0.2f);
        Assert.Equal(1f, arrow.partList[0].color.a);
        Assert.True(arrow.partList[3].color.a < 0.01f);
        Assert.False(done);
        // By 0.65 s in total all four parts are opaque and the promise has resolved.
        Engine.RunSeconds(0.45f);
        Assert.True(done);
        Assert.All(arrow.partList, p => Assert.Equal(1f, p.color.a));

        arrow.EndAnimation();
        Engine.RunFrames(1);
        // Unity's overloaded == makes a destroyed component compare equal to null, so this checks
        // that EndAnimation destroyed the arrow within one frame.
        Assert.True(arrow == null);
    }
}
