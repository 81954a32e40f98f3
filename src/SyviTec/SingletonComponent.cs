namespace SyviTec
{
    /// <summary>
    /// The singleton under the SyviTec name; it shares FluxCore's instance.
    /// </summary>
    public class SingletonComponent<T> : FluxCore.SingletonComponent<T> where T : UnityEngine.MonoBehaviour
    {
    }
}
