// Stand-in for Xamarin.iOS's Foundation: cookies and one in-memory cookie store for the process.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace Foundation
{
    /// <summary>
    /// A url given by its parts
    /// </summary>
    public class NSUrl
    {
        internal readonly string Scheme, Host, Path;

        public NSUrl(string scheme, string host, string path)
        {
            Scheme = scheme;
            Host = host;
            Path = path;
        }
    }

    /// <summary>
    /// A stored cookie
    /// </summary>
    public class NSHttpCookie
    {
        public NSHttpCookie(Cookie cookie)
        {
            Name = cookie.Name;
            Value = cookie.Value;
            Domain = cookie.Domain;
            Path = cookie.Path == "" ? "/" : cookie.Path;
            Version = (nuint)cookie.Version;
            // MinValue stands for a cookie with no expiry.
            ExpiresDate = cookie.Expires == DateTime.MinValue ? null : new NSDate(cookie.Expires.ToUniversalTime());
            // Cookie.Port is a quoted list such as "80,8080" in quotes; empty gives no list at all.
            PortList = cookie.Port == "" ? null : cookie.Port.Trim('"').Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
            IsSecure = cookie.Secure;
            IsHttpOnly = cookie.HttpOnly;
        }

        public string Name { get; }
        public string Value { get; }
        public string Domain { get; }
        public string Path { get; }
        public nuint Version { get; }
        public NSDate ExpiresDate { get; }
        public int[] PortList { get; }
        public bool IsSecure { get; }
        public bool IsHttpOnly { get; }
    }

    /// <summary>
    /// The process's cookie store
    /// </summary>
    public class NSHttpCookieStorage
    {
        readonly List<NSHttpCookie> stored = new List<NSHttpCookie>();

        /// <summary>
        /// The one store of the process
        /// </summary>
        public static NSHttpCookieStorage SharedStorage { get; } = new NSHttpCookieStorage();

        /// <summary>
        /// A copy of the stored cookies
        /// </summary>
        public NSHttpCookie[] Cookies => stored.ToArray();

        /// <summary>
        /// Stores a cookie in place of one with the same name, domain and path
        /// </summary>
        public void SetCookie(NSHttpCookie cookie)
        {
            DeleteCookie(cookie);
            stored.Add(cookie);
        }

        /// <summary>
        /// Deletes the cookie with the same name, domain and path
        /// </summary>
        public void DeleteCookie(NSHttpCookie cookie)
        {
            stored.RemoveAll(x => x.Name == cookie.Name && x.Domain == cookie.Domain && x.Path == cookie.Path);
        }

        /// <summary>
        /// The cookies sent to a url: its host or a parent domain, a path that starts the url's, and
        /// secure ones only over https
        /// </summary>
        public NSHttpCookie[] CookiesForUrl(NSUrl url)
        {
            return Cookies.Where(c =>
            {
                var domain = c.Domain.TrimStart('.');
                return (url.Host.Equals(domain, StringComparison.OrdinalIgnoreCase)
                        || url.Host.EndsWith("." + domain, StringComparison.OrdinalIgnoreCase))
                    && url.Path.StartsWith(c.Path, StringComparison.Ordinal)
                    && (!c.IsSecure || url.Scheme == "https");
            }).ToArray();
        }
    }
}
