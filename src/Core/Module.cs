namespace SolmeTix.Cookies.Core
{
    /// <summary>
    /// A part of the app that registers its services with the app's composition
    /// </summary>
    public abstract class Module
    {
        /// <summary>
        /// Registers this module's services
        /// </summary>
        /// <param name="batch">Composition to register with</param>
        public abstract void RegisterServices(ICompositionBatch batch);
    }
}
