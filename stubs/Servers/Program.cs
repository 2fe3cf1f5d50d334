// Stand-in web servers for the app: one ASP.NET Core program on 127.0.0.1 that the phone reaches as
// its HTTP proxy, answering by the request's host, from memory:
//   apppromo.example        the promo XML files and banner images, from the files in promo/
//   www.facebook.com        the sign-in dialog (signs in the stand-in user and redirects with a token)
//   graph.facebook.com      /me, photo upload, profile pictures, the collage "make" action
//   www.tapcollage.example  the collage web service (SOAP 1.1) and the posted collages' images
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Xml.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;

namespace Servers
{
    public class User
    {
        public string Id, Name, FirstName, LastName;
    }

    public class Collage
    {
        public Guid Id;
        public string Token, Title, UserId, UserName;
        public byte[] Image;
    }

    /// <summary>What the servers hold while they run.</summary>
    public class ServerData
    {
        public string PromoFolder = Path.Combine(AppContext.BaseDirectory, "promo");
        public readonly List<User> Users = new List<User>
        {
            new User { Id = "100001", Name = "Ada Example", FirstName = "Ada", LastName = "Example" },
            new User { Id = "100002", Name = "Ben Sample", FirstName = "Ben", LastName = "Sample" },
        };
        /// <summary>The user the sign-in dialog signs in; RefuseSignIn makes it answer access_denied.</summary>
        public string SignInUserId = "100001";
        public bool RefuseSignIn;
        public readonly Dictionary<string, User> Tokens = new Dictionary<string, User>();
        public readonly Dictionary<string, byte[]> Photos = new Dictionary<string, byte[]>();
        public readonly List<string> Actions = new List<string>();
        /// <summary>Every request answered: method, host, path and query.</summary>
        public readonly List<string> Requests = new List<string>();
        public readonly List<Collage> Collages = new List<Collage>();
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            Build(args, out _).Run();
        }

        /// <summary>The servers' app; settings: PromoFolder, Facebook:User (an id), Facebook:Refuse.</summary>
        public static WebApplication Build(string[] args, out ServerData data)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
            var d = data = new ServerData();
            d.PromoFolder = builder.Configuration["PromoFolder"] ?? d.PromoFolder;
            d.SignInUserId = builder.Configuration["Facebook:User"] ?? d.SignInUserId;
            d.RefuseSignIn = builder.Configuration.GetValue<bool>("Facebook:Refuse");
            WebApplication app = builder.Build();
            app.Run(context =>
            {
                lock (d.Requests) d.Requests.Add(context.Request.Method + " " + context.Request.Host + context.Request.Path + context.Request.QueryString);
                switch (context.Request.Host.Host)
                {
                    case "apppromo.example": return Promo(context, d);
                    case "www.facebook.com": return Facebook(context, d);
                    case "graph.facebook.com": return Graph(context, d);
                    case "www.tapcollage.example": return TapCollage(context, d);
                    default: return Status(context, 404, "No such host here: " + context.Request.Host);
                }
            });
            return app;
        }

        private static Task Status(HttpContext context, int status, string text)
        {
            context.Response.StatusCode = status;
            return context.Response.WriteAsync(text);
        }

        private static Task Bytes(HttpContext context, byte[] bytes, string type)
        {
            context.Response.ContentType = type;
            return context.Response.Body.WriteAsync(bytes, 0, bytes.Length);
        }

        private static Task Promo(HttpContext context, ServerData d)
        {
            string name = Path.GetFileName(context.Request.Path.Value ?? "");
            string file = Path.Combine(d.PromoFolder, name);
            if (!context.Request.Path.StartsWithSegments("/app-promo") || !File.Exists(file)) return Status(context, 404, "No promo " + name);
            return Bytes(context, File.ReadAllBytes(file), name.EndsWith(".xml") ? "text/xml" : "image/jpeg");
        }

        private static Task Facebook(HttpContext context, ServerData d)
        {
            string path = context.Request.Path.Value;
            if (path == "/connect/login_success.html") return Status(context, 200, "Success");
            if (path != "/dialog/oauth") return Status(context, 404, "Not found");
            string redirect = context.Request.Query["redirect_uri"];
            if (d.RefuseSignIn)
            {
                context.Response.Redirect(redirect + "?error=access_denied&error_reason=user_denied&error_description=" + Uri.EscapeDataString("The user denied your request."));
                return Task.CompletedTask;
            }
            // Facebook's dialog shows a sign-in and permission page, but this stub shows none: it
            // signs in the configured user at once and redirects with a fresh token in the
            // fragment.
            string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
            d.Tokens[token] = d.Users.First(u => u.Id == d.SignInUserId);
            context.Response.Redirect(redirect + "#access_token=" + token + "&expires_in=5183999");
            return Task.CompletedTask;
        }

        private static async Task Graph(HttpContext context, ServerData d)
        {
            string path = context.Request.Path.Value;
            // Graph answers a picture request with a redirect to that user's own picture, but this
            // stub sends the same placeholder JPEG bytes for any path ending in /picture, with or
            // without a token.
            if (path.EndsWith("/picture"))
            {
                await Bytes(context, File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "promo", "placeholder.jpg")), "image/jpeg");
                return;
            }
            string token = context.Request.Query["access_token"];
            if (token == null || !d.Tokens.TryGetValue(token, out User user))
            {
                context.Response.StatusCode = 400;
                await context.Response.WriteAsJsonAsync(new { error = new { message = "Invalid OAuth access token.", type = "OAuthException", code = 190 } });
                return;
            }
            string id = Convert.ToHexString(RandomNumberGenerator.GetBytes(8));
            if (path == "/me" && context.Request.Method == "GET")
            {
                await context.Response.WriteAsJsonAsync(new { id = user.Id, name = user.Name, first_name = user.FirstName, last_name = user.LastName });
            }
            else if (path == "/me/photos" && context.Request.HasFormContentType && (await context.Request.ReadFormAsync()).Files["source"] is IFormFile source)
            {
                using (var data = new MemoryStream())
                {
                    await source.CopyToAsync(data);
                    d.Photos[id] = data.ToArray();
                }
                await context.Response.WriteAsJsonAsync(new { id });
            }
            else if (path == "/me/tapcollage:make" && context.Request.Method == "POST")
            {
                d.Actions.Add(user.Id + " made " + context.Request.Query["collage"]);
                await context.Response.WriteAsJsonAsync(new { id });
            }
            else
            {
                context.Response.StatusCode = 400;
                await context.Response.WriteAsJsonAsync(new { error = new { message = "Unknown path " + path, type = "GraphMethodException" } });
            }
        }

        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Tempuri = "http://tempuri.org/";
        private static readonly XNamespace Contract = "http://schemas.datacontract.org/2004/07/GeneralService";
        private static readonly XNamespace Instance = "http://www.w3.org/2001/XMLSchema-instance";

        private static async Task TapCollage(HttpContext context, ServerData d)
        {
            string path = context.Request.Path.Value;
            if (path.StartsWith("/images/") && path.EndsWith("-small.jpg"))
            {
                string id = path.Substring(8, path.Length - 8 - 10);
                Collage found = d.Collages.FirstOrDefault(c => c.Id.ToString() == id);
                await (found == null ? Status(context, 404, "No collage " + id) : Bytes(context, found.Image, "image/jpeg"));
                return;
            }
            if (path != "/GeneralService.svc" || context.Request.Method != "POST")
            {
                await Status(context, 404, "Not found");
                return;
            }
            XElement call = (await XDocument.LoadAsync(context.Request.Body, LoadOptions.None, default)).Root.Element(Soap + "Body").Elements().First();
            XElement request = call.Elements().First();
            Func<string, string> field = n => (string)request.Elements().FirstOrDefault(e => e.Name.LocalName == n) ?? "";
            string operation = call.Name.LocalName;
            XElement result;
            switch (operation)
            {
                case "PostCollage":
                    var collage = new Collage
                    {
                        Id = Guid.NewGuid(), Token = field("Token"), Title = field("Title"), UserId = field("UserId"), UserName = field("UserName"),
                        Image = Convert.FromBase64String(field("ImageData")),
                    };
                    d.Collages.Add(collage);
                    result = new XElement(Contract + "Id", collage.Id.ToString());
                    break;
                case "GetNewestCollages":
                case "GetCollagesByName":
                    IEnumerable<Collage> chosen = Enumerable.Reverse(d.Collages);
                    if (operation == "GetCollagesByName") chosen = chosen.Where(c => c.UserName == field("Name"));
                    result = new XElement(Contract + "Articles", chosen.Skip(int.Parse(field("Skip"))).Take(int.Parse(field("Take"))).Select(c =>
                        new XElement(Contract + "Article",
                            new XElement(Contract + "FacebookId", c.UserId),
                            new XElement(Contract + "Id", c.Id.ToString()),
                            new XElement(Contract + "Title", c.Title),
                            new XElement(Contract + "UserName", c.UserName))));
                    break;
                default:
                    context.Response.StatusCode = 500;
                    result = null;
                    break;
            }
            XElement body = result == null
                ? new XElement(Soap + "Fault", new XElement("faultcode", "s:Client"), new XElement("faultstring", "Unknown operation " + operation))
                : new XElement(Tempuri + operation + "Response", new XElement(Tempuri + operation + "Result",
                    new XAttribute(XNamespace.Xmlns + "a", Contract), new XAttribute(XNamespace.Xmlns + "i", Instance), result));
            context.Response.ContentType = "text/xml; charset=utf-8";
            await context.Response.WriteAsync(new XDocument(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "s", Soap), new XElement(Soap + "Body", body))).ToString());
        }
    }
}
