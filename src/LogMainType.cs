/// <summary>Analytics action ids of the booster purchases.</summary>
public enum LogMainType
{
    paidBufferOpening,
    paidBoosterOpening
}
