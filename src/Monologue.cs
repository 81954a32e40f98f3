using System;
using System.Collections.Generic;

/// <summary>
/// The lines a character may say on one occasion, named after it.
/// </summary>
[Serializable]
public class Monologue
{
    public string Name;
    public List<MonologueSentence> Sentences = new List<MonologueSentence>();

    /// <summary>
    /// A line picked at random, each in proportion to its weight.
    /// </summary>
    public MonologueSentence GetWeightedRandomSentence()
    {
        int total = 0;
        Sentences.ForEach(s => total += s.Weight);

        int roll = UnityEngine.Random.Range(0, total);
        foreach (MonologueSentence sentence in Sentences)
        {
            roll -= sentence.Weight;
            if (roll < 0)
                return sentence;
        }
        return null;
    }
}
