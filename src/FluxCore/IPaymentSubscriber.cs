using Core.Model;

namespace FluxCore
{
    /// <summary>
    /// Told by FluxPaymentManager how each purchase ended.
    /// </summary>
    public interface IPaymentSubscriber : ISubscriber
    {
        void OnPaymentSuccess(Package package);

        void OnPaymentFailed(Package package, bool userCanceled);
    }
}
