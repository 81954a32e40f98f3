/*
 * Converts the test group name from FluxManager into TestGroup; Enum.Parse is case-sensitive and
 * throws on unknown names.
 */
using FluxCore;
using System;
namespace Match3
{
    public class TestGroupUtility
    {
        public static TestGroup FromString(string group)
        {
            return (TestGroup) Enum.Parse(typeof(TestGroup), group);
        }

        public static TestGroup GetActiveTestGroup()
        {
            return FromString(SingletonComponent<FluxManager>.Instance.getTestGroup());
        }
    }
}
