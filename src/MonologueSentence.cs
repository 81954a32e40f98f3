using System;

/// <summary>
/// One line of a monologue: a localization key and how often it is picked against the others.
/// </summary>
[Serializable]
public class MonologueSentence
{
    public string Text;
    public int Weight = 1;
}
