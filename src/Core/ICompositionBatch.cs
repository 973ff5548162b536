using System;

namespace SolmeTix.Cookies.Core
{
    /// <summary>
    /// The app's composition, which modules register their services with; the app implements it
    /// </summary>
    public interface ICompositionBatch
    {
        /// <summary>
        /// Registers a factory that builds the service T
        /// </summary>
        /// <param name="factory">Builds the service</param>
        void Register<T>(Func<T> factory);
    }
}
