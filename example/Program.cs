// Uses the library as an app would: composes CookiesModule, resolves ICookiesService and calls it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using SolmeTix.Cookies.Core;
using SolmeTix.Cookies.iOS;

var composition = new Composition();
new CookiesModule().RegisterServices(composition);
var service = composition.Resolve<ICookiesService>();

// Arguments: a url, then name=value pairs set as cookies for its host in ASCII form.
var url = new Uri(args[0]);
var cookies = args.Skip(1).Select(a => a.Split('=', 2)).Select(p => new Cookie(p[0], p[1], "/", url.IdnHost)).ToList();
cookies.ForEach(service.SetCookie);
Print("set");
service.DeleteCookie(cookies[0]);
Print("delete " + cookies[0].Name);
service.RemoveExpiredCookies();
Print("remove expired");
service.ClearCookies();
Print("clear");

void Print(string step) => Console.WriteLine($"after {step}: {service.GetCookiesForUrl(url).GetCookieHeader(url)}");

/// <summary>
/// The app's composition: keeps each registered factory by type and resolves it
/// </summary>
class Composition : ICompositionBatch
{
    readonly Dictionary<Type, Func<object>> factories = new Dictionary<Type, Func<object>>();

    public void Register<T>(Func<T> factory) => factories[typeof(T)] = () => factory();

    public T Resolve<T>() => (T)factories[typeof(T)]();
}
