using System;
using System.Net;

namespace SolmeTix.Cookies.Core
{
    /// <summary>
    /// Cookie service over a platform's cookie store
    /// </summary>
    public interface ICookiesService
    {
        /// <summary>
        /// Sets cookie
        /// </summary>
        void SetCookie(Cookie cookie);

        /// <summary>
        /// Deletes a cookie
        /// </summary>
        void DeleteCookie(Cookie cookie);

        /// <summary>
        /// Gets cookies for a specified url
        /// </summary>
        CookieContainer GetCookiesForUrl(Uri url);

        /// <summary>
        /// Removes expired cookies
        /// </summary>
        void RemoveExpiredCookies();

        /// <summary>
        /// Clears all cookies
        /// </summary>
        void ClearCookies();
    }
}
