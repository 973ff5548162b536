/*
 * Registers iOSCookiesService as the ICookiesService implementation, supplied through a factory
 * lambda, when this module's services are registered.
 */
namespace SolmeTix.Cookies.iOS
{
    using SolmeTix.Cookies.Core;

    public class CookiesModule : Module
    {
        public override void RegisterServices(ICompositionBatch batch)
        {
            batch.Register<ICookiesService>(() => new iOSCookiesService());
        }
    }
}
