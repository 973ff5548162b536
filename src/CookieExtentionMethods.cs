using System.Net;
using Foundation;

namespace SolmeTix.Cookies.iOS
{
    /// <summary>
    /// Extention methods for coverting different cookies types
    /// </summary>
    public static class CookieExtentionMethods
    {
        /// <summary>
        /// Converts NSHttpCookie to .Net Cookie
        /// </summary>
        /// <param name="self">NSHttpCookie to convert</param>
        /// <returns>.Net Cookie</returns>
        public static Cookie ToNetCookie(this NSHttpCookie self)
        {
            // A null input gives a null result, so callers can chain conversions without checking.
            if (self == null)
                return null;

			// All listed ports are kept, quoted, since Cookie.Port takes a quoted list; no list or an
			// empty one leaves Port null.
			string port = null;
			if (self.PortList?.Length > 0)
				port = "\"" + string.Join(",", self.PortList) + "\"";

            // Domain is not copied, so the result carries no domain of its own.
            return new Cookie
            {
                Name = self.Name,
                Value = self.Value,
                Version = (int)self.Version,
                Expires = self.ExpiresDate.ToDateTime(),
                Path = self.Path,
				Port = port,
                Secure = self.IsSecure,
                HttpOnly = self.IsHttpOnly
            };
        }
        /// <summary>
        /// Converts .Net Cookie to NSHttpCookie
        /// </summary>
        /// <param name="self">.NetCookie to convert</param>
        /// <returns>NSHttpCookie</returns>
        public static NSHttpCookie ToNSCookie(this Cookie self)
        {
            // A null input gives null instead of throwing.
            if (self == null)
                return null;

            return new NSHttpCookie(self);
        }
    }
}
