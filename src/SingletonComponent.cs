/// <summary>
/// The singleton under its unqualified name; it shares FluxCore's instance.
/// </summary>
public class SingletonComponent<T> : FluxCore.SingletonComponent<T> where T : UnityEngine.MonoBehaviour
{
}
