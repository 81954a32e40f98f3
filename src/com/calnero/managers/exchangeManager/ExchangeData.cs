using System;

namespace com.calnero.managers.exchangeManager
{
    /// <summary>
    /// A change to one store: its type, the subtype within it (ScoreType, BoosterType ...) and the
    /// amount, positive to give and negative to take.
    /// </summary>
    [Serializable]
    public class ExchangeData
    {
        public ExchangeType Type;
        public int SubType;
        public int Value;

        public ExchangeData()
        {
        }

        public ExchangeData(ExchangeType type, int subType, int value)
        {
            Type = type;
            SubType = subType;
            Value = value;
        }
    }
}
