/*
 * Tests the iOS cookie service and its conversions against the in-memory Foundation store. Service
 * tests all share the process-wide store, so each test class instance clears it first and then
 * checks results through the service or by reading the store directly. Conversion tests run
 * cookies and dates through a round trip and compare them with the originals, including the null
 * and MinValue cases.
 */
using System;
using System.Linq;
using System.Net;
using Foundation;
using SolmeTix.Cookies.Core;
using Xunit;

namespace SolmeTix.Cookies.iOS.Tests
{
    /// <summary>
    /// The service's jobs over the process's one cookie store, each from an empty store
    /// </summary>
    public class CookiesServiceTests
    {
        /// <summary>
        /// A new service per test, but every instance works on the same static SharedStorage.
        /// </summary>
        readonly iOSCookiesService service = new iOSCookiesService();
        readonly Uri url = new Uri("http://example.com/");

        public CookiesServiceTests()
        {
            // xUnit builds a fresh instance for each test, so this empties the store left over by
            // earlier tests.
            service.ClearCookies();
        }

        /// <summary>
        /// Path is always "/" and the value is the name plus "1", so Make("a") stores a=a1 on
        /// example.com.
        /// </summary>
        static Cookie Make(string name, string domain = "example.com") => new Cookie(name, name + "1", "/", domain);

        /// <summary>
        /// Reads the store itself, bypassing the service, in the store's own order.
        /// </summary>
        static string[] StoredNames() => NSHttpCookieStorage.SharedStorage.Cookies.Select(c => c.Name).ToArray();

        [Fact]
        public void GetCookiesForUrlGivesOnlyThatDomainsCookies()
        {
            service.SetCookie(Make("a"));
            service.SetCookie(Make("b"));
            service.SetCookie(Make("c", "other.org"));

            var container = service.GetCookiesForUrl(url);

            // The other.org cookie fails the stub's domain match for example.com, leaving two.
            Assert.Equal(2, container.Count);
            Assert.Equal(("a1", "b1"), (container.GetCookies(url)["a"].Value, container.GetCookies(url)["b"].Value));
        }

        [Fact]
        public void GetCookiesForUrlFindsAsciiDomainForInternationalHost()
        {
            // The cookie is stored under the ASCII domain, and the lookup url uses the Unicode
            // host, so a match needs the host converted.
            service.SetCookie(Make("a", "xn--bcher-kva.example"));

            Assert.Equal(1, service.GetCookiesForUrl(new Uri("http://bücher.example/")).Count);
        }

        [Fact]
        public void GetCookiesForUrlKeepsAllPortsQuoted()
        {
            var cookie = Make("p");
            // The stub splits this into the list 80 and 8080, so the assert checks that both ports
            // are quoted again on the way back.
            cookie.Port = "\"80,8080\"";
            service.SetCookie(cookie);
            var url8080 = new Uri("http://example.com:8080/");

            Assert.Equal("\"80,8080\"", service.GetCookiesForUrl(url8080).GetCookies(url8080)["p"].Port);
        }

        [Fact]
        public void DeleteCookieRemovesOnlyTheNamedCookie()
        {
            service.SetCookie(Make("a"));
            service.SetCookie(Make("b"));

            // The store deletes by name, domain and path, so a name that isn't stored leaves the
            // store unchanged.
            service.DeleteCookie(Make("x"));
            Assert.Equal(new[] { "a", "b" }, StoredNames());

            service.DeleteCookie(Make("a"));
            Assert.Equal(new[] { "b" }, StoredNames());
        }

        [Fact]
        public void RemoveExpiredKeepsLiveCookiesAndClearLeavesNone()
        {
            service.SetCookie(Make("a"));
            service.SetCookie(new Cookie("old", "1", "/", "example.com") { Expires = DateTime.Now.AddMinutes(-1) });
            service.SetCookie(new Cookie("new", "1", "/", "example.com") { Expires = DateTime.Now.AddDays(1) });

            service.RemoveExpiredCookies();
            // Only the cookie that expired a minute ago goes, and the rest keep insertion order.
            Assert.Equal(new[] { "a", "new" }, StoredNames());

            service.ClearCookies();
            Assert.Empty(StoredNames());
        }
    }

    /// <summary>
    /// The module's registration and the cookie and date conversions
    /// </summary>
    public class ConversionTests
    {
        class Batch : ICompositionBatch
        {
            /// <summary>
            /// Holds only the last factory registered.
            /// </summary>
            public Func<object> Factory;

            public void Register<T>(Func<T> factory) => Factory = () => factory();
        }

        [Fact]
        public void ModuleRegistersNewServiceOnEachCall()
        {
            var batch = new Batch();
            new CookiesModule().RegisterServices(batch);

            var service = Assert.IsType<iOSCookiesService>(batch.Factory());
            // Two calls giving different objects shows the factory builds a new service each time.
            Assert.NotSame(service, batch.Factory());
        }

        [Fact]
        public void CookieConvertsBothWays()
        {
            var expires = new DateTime(2030, 1, 2, 3, 4, 5, 678, DateTimeKind.Local);
            var cookie = new Cookie("n", "v", "/p", "example.com") { Version = 1, Expires = expires, Secure = true, HttpOnly = true };

            var back = cookie.ToNSCookie().ToNetCookie();

            Assert.Equal(("n", "v", "/p", 1, expires, true, true), (back.Name, back.Value, back.Path, back.Version, back.Expires, back.Secure, back.HttpOnly));
            // A cookie with no expiry has MinValue, which the stub stores as a null date and which
            // comes back as MinValue.
            Assert.Equal(DateTime.MinValue, new Cookie("n", "v").ToNSCookie().ToNetCookie().Expires);
            Assert.Null(((NSHttpCookie)null).ToNetCookie());
            Assert.Null(((Cookie)null).ToNSCookie());
        }

        [Fact]
        public void DateConvertsBothWays()
        {
            var local = new DateTime(2026, 12, 14, 5, 3, 17, 123, DateTimeKind.Local);
            var utc = new DateTime(2026, 7, 1, 12, 0, 0, DateTimeKind.Utc);

            // The extra 4567 ticks are under a millisecond, and the test expects them dropped,
            // giving back exactly 05:03:17.123.
            Assert.Equal(local, local.AddTicks(4567).ToNSDate().ToDateTime());
            Assert.Null(DateTime.MinValue.ToNSDate());
            Assert.Equal(DateTime.MinValue, ((NSDate)null).ToDateTime());
            var back = utc.ToNSDate().ToDateTime();
            // A UTC input comes back with Local kind but the same instant.
            Assert.Equal((DateTimeKind.Local, utc), (back.Kind, back.ToUniversalTime()));
        }
    }
}
