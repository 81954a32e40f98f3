using System.Collections.Generic;

namespace com.calnero.managers.cheatManager
{
    /// <summary>
    /// A tester's cheat: Prepare fills its arguments (through CheatArgumentHelper), CheatView shows
    /// them for editing, and ApplyCheat acts on the edited values. Cheats are injected by the scene
    /// container before Prepare.
    /// </summary>
    public abstract class BaseCheat
    {
        /// <summary>The arguments by type prefix and key, in the order they were first set.</summary>
        public Dictionary<string, CheatArgument> argumentDictionary = new Dictionary<string, CheatArgument>();

        /// <summary>The name shown in the cheat list: the class name.</summary>
        public string GetCheatName()
        {
            return GetType().Name;
        }

        public abstract void Prepare();

        public abstract void ApplyCheat();
    }
}
