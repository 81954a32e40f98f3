/*
 * Builds an AnimationCurve that maps time to a count from 0 to keyAmount. Each whole count i gets
 * a key at the time where a blend of a quarter-cosine ease-in and a straight line reaches i, and
 * Search finds that time by bisection over [0, totalTime].
 */
using UnityEngine;

public class CurveGeneratorScript : MonoBehaviour
{
    [Range(0.0f, 1.0f)]
    public float linearization;

    public AnimationCurve output;

    public float totalTime = 0.9f;

    public int keyAmount = 10;

    private float E = 0.00001f;

    public void Generate()
    {
        output = new AnimationCurve();
        output.AddKey(0.0f, 0.0f);
        for (int i = 1;i<keyAmount;++i)
        {
            output.AddKey(StartSearch(i), i);
        }
        output.AddKey(totalTime, keyAmount);
    }

    private float StartSearch(float y)
    {
        return Search(0.0f, totalTime, y);

    }

    /// <summary>
    /// Bisection relies on GetValue rising with x on [0, totalTime]. It halves the interval toward
    /// y until the value is within E of it.
    /// </summary>
    private float Search(float left, float right, float y)
    {
        float center = (right + left) / 2.0f;
        float value = GetValue(center);

        if (Mathf.Abs(value - y) <= E)
        {
            Debug.Log(center);
            return center;
        }
        else if (value >= y)
        {
            return Search(left, center, y);
        }
        else
        {
            return Search(center, right, y);
        }
    }

    /// <summary>
    /// For any linearization this gives 0 at x = 0 and keyAmount at x = totalTime, because cos(π/2)
    /// = 0; linearization 1 is the pure line.
    /// </summary>
    private float GetValue(float x)
    {
        return (-keyAmount * Mathf.Cos(x/totalTime * Mathf.PI/2) + keyAmount)* (1.0f-linearization) + linearization* (keyAmount / totalTime * x);

    }
}
