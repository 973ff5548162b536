using System;
using System.Globalization;
using System.Linq;
using System.Net;
using Foundation;

namespace SolmeTix.Cookies.iOS
{
    using SolmeTix.Cookies.Core;

    /// <summary>
    /// SolmeTix.Cookies Service for iOS
    /// </summary>
    public class iOSCookiesService : ICookiesService
    {
        /// <summary>
        /// Sets cookie
        /// </summary>
        /// <param name="cookie">Cookie to set</param>
        public void SetCookie(Cookie cookie)
        {
            NSHttpCookieStorage.SharedStorage.SetCookie(cookie.ToNSCookie());
        }

        /// <summary>
        /// Deletes a cookie
        /// </summary>
        /// <param name="cookie">Cookie to delete</param>
        public void DeleteCookie(Cookie cookie)
        {
            // Matches on domain and name only; if several cookies share them, for example with
            // different paths, only the first found is deleted.
            var ck = NSHttpCookieStorage.SharedStorage.Cookies.FirstOrDefault(x => x.Domain == cookie.Domain && x.Name == cookie.Name);
            if (ck != null)
            {
                NSHttpCookieStorage.SharedStorage.DeleteCookie(ck);
            }
        }

        /// <summary>
        /// Gets cookies for a specified url
        /// </summary>
        /// <param name="url">URL to get cookies</param>
        /// <returns>Container with the cookies</returns>
        public CookieContainer GetCookiesForUrl(Uri url)
        {
            // Limits are 1000 cookies in total, 100 per domain and 4096 bytes per cookie.
            var cc = new CookieContainer(capacity: 1000, perDomainCapacity: 100, maxCookieSize : CookieContainer.DefaultCookieLengthLimit);
            var mapper = new IdnMapping();

            // The host is converted to its ASCII form, so internationalised domain names can be
            // looked up.
            var nsCookies = NSHttpCookieStorage.SharedStorage.CookiesForUrl (new NSUrl (url.Scheme, mapper.GetAscii (url.DnsSafeHost), url.PathAndQuery));

            for (int i = 0; i < nsCookies.Length; i++)
            {
                // Each cookie is added under the requested url.
                cc.Add(url, nsCookies [i].ToNetCookie ());
            }

            return cc;
        }

        /// <summary>
       /// Removes expired cookies
       /// </summary>
        public void RemoveExpiredCookies()
        {
            // Deletes each cookie whose expiry date has passed; session cookies have none and stay.
            foreach (var ck in NSHttpCookieStorage.SharedStorage.Cookies.Where(x => x.ExpiresDate?.ToDateTime() < DateTime.Now))
            {
                NSHttpCookieStorage.SharedStorage.DeleteCookie(ck);
            }
        }

        /// <summary>
        /// Clears all cookies
        /// </summary>
        public void ClearCookies()
        {
            // Takes a snapshot of the array first, so deleting does not change the array being
            // looped over.
            var cookies = NSHttpCookieStorage.SharedStorage.Cookies;
            for (int i = 0; i < cookies.Length; i++)
            {
                NSHttpCookieStorage.SharedStorage.DeleteCookie(cookies [i]);
            }
        }
    }
}
