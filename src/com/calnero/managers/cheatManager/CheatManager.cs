using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace com.calnero.managers.cheatManager
{
    /// <summary>
    /// Holds one instance of every cheat of the game, by class name, for the cheat popup.
    /// </summary>
    public class CheatManager : BaseManager<CheatManager>
    {
        public List<BaseCheat> CheatList;

        protected override bool IsUseAssetLoader { get { return false; } }

        protected override IEnumerator InitializeManager()
        {
            // Every cheat class of the game is listed, so a new cheat needs no registration.
            CheatList = typeof(BaseCheat).Assembly.GetTypes()
                .Where(t => t.IsSubclassOf(typeof(BaseCheat)) && !t.IsAbstract)
                .OrderBy(t => t.Name)
                .Select(t => (BaseCheat)Activator.CreateInstance(t))
                .ToList();
            SetManagerReady();
            yield break;
        }

        public override void AddDelegate(ISubscriber subscriber)
        {
        }

        public override void RemoveDelegate(ISubscriber subscriber)
        {
        }
    }
}
