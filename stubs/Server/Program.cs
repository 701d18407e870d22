// A stand-in of the site server for this project: the program (start it with
// `dotnet run --project stubs/Server -- --urls http://127.0.0.1:PORT [--DataFile path]`, or in-process with SiteServer.StartAsync)
// and the site's pages outside the APIs: mobile site, privacy notice, single sign-on page, incident page, attachments.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace CalreMex.EvneRo.Stubs.Server
{
    public sealed class SiteServer : IAsyncDisposable
    {
        public WebApplication App { get; private set; }
        /// <summary>The bound address with a trailing slash, as the app's BaseUrl.</summary>
        public string BaseUrl { get; private set; }
        public Site Site { get; private set; }

        public static async Task Main(string[] args)
        {
            var server = await StartAsync(args, null);
            Console.WriteLine($"Site server listening on {server.BaseUrl} (JSON API: {server.Site.Settings.UseJsonApi})");
            await server.App.WaitForShutdownAsync();
        }

        /// <summary>Builds and starts the server on the URL (port 0 picks a free one); dataFile overrides the shipped data.json.</summary>
        public static Task<SiteServer> StartAsync(string url = "http://127.0.0.1:0", string dataFile = null) => StartAsync(new[] { "--urls", url }, dataFile);

        private static async Task<SiteServer> StartAsync(string[] args, string dataFile)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            if (string.IsNullOrEmpty(builder.Configuration["urls"])) builder.WebHost.UseUrls("http://127.0.0.1:5000");
            var app = builder.Build();
            var site = Site.Load(dataFile ?? app.Configuration["DataFile"] ?? Path.Combine(AppContext.BaseDirectory, "data.json"));

            // The server answers in the invariant culture.
            app.Use((ctx, next) => { CultureInfo.CurrentCulture = CultureInfo.InvariantCulture; return next(ctx); });
            XmlApi.Map(app, site);
            JsonApi.Map(app, site);
            Pages.Map(app, site);

            await app.StartAsync();
            return new SiteServer { App = app, Site = site, BaseUrl = app.Urls.First().TrimEnd('/') + "/" };
        }

        public async ValueTask DisposeAsync()
        {
            await App.StopAsync();
            await App.DisposeAsync();
        }
    }

    public static class Pages
    {
        public const string BaseUrlMarker = "{BaseUrl}";

        /// <summary>The data writes attachment URLs as {BaseUrl}handlers/attachment.ashx?Id=…; the base URL is the request's own.</summary>
        public static string WithBaseUrl(HttpContext ctx, string text) =>
            text.Replace(BaseUrlMarker, $"{ctx.Request.Scheme}://{ctx.Request.Host}{ctx.Request.PathBase}/");

        public static void Map(IEndpointRouteBuilder app, Site site)
        {
            app.MapGet("mobile", (HttpContext ctx) => Html("Mobile site",
                ctx.Request.Query["Successful"] == "Successful" ? "<p>You are signed in. Return to the app.</p>" : "<p>Welcome to the continuity portal's mobile site.</p>"));
            app.MapGet("Mobile/PrivacyNotice.aspx", () => Html("Privacy notice", $"<p>{E(site.Settings.PrivacyNotice)}</p>"));

            // Single sign-on: the identity page completes the app's token, then redirects to the address the app waits for.
            app.MapGet("mobile/app.ashx", (HttpContext ctx) =>
            {
                string token = ctx.Request.Query["SsoXamarinToken"];
                if (string.IsNullOrEmpty(token)) return Html("Single sign-on", "<p>No sign-on token was given.</p>", 400);
                return site.Settings.SsoAutoUser != null && site.CompleteSso(token, site.Settings.SsoAutoUser, null, true) ? SsoDone(ctx, token) : SsoForm(token, null);
            });
            app.MapPost("mobile/app.ashx", async (HttpContext ctx) =>
            {
                string token = ctx.Request.Query["SsoXamarinToken"];
                var form = await ctx.Request.ReadFormAsync();
                return site.CompleteSso(token, form["user"], form["password"], false) ? SsoDone(ctx, token) : SsoForm(token, "The user name or password is incorrect.");
            });

            // Create incident in the browser: JSON mode passes authSessionKey, XML mode username and token; p is the plan, s the section.
            app.MapGet("handlers/mobile.ashx", (HttpContext ctx) => Incident(ctx, site, ctx.Request.Query.ToDictionary(x => x.Key, x => (string)x.Value, StringComparer.OrdinalIgnoreCase)));
            app.MapPost("handlers/mobile.ashx", async (HttpContext ctx) =>
            {
                var form = await ctx.Request.ReadFormAsync();
                return Incident(ctx, site, form.ToDictionary(x => x.Key, x => (string)x.Value, StringComparer.OrdinalIgnoreCase));
            });

            app.MapGet("handlers/attachment.ashx", (HttpContext ctx) =>
                site.Check(ctx.Request.Query["tkn"], ctx.Request.Query["user"].FirstOrDefault() ?? string.Empty) == null
                    ? JsonApi.Error(ctx, 401, "The session has expired.")
                    : JsonApi.Attachment(ctx, site, ctx.Request.Query["Id"]));

            // For runs and tests: mark a plan as changed, and look at what the site holds.
            app.MapPost("admin/plans/{id}/touch", (string id) =>
            {
                var plan = site.FindPlan(id);
                if (plan == null) return Results.NotFound();
                site.Touch(plan);
                return Results.Ok(plan.UpdatedDate);
            });
            app.MapGet("admin/state", () => Results.Text(JsonConvert.SerializeObject(new
            {
                Users = site.Data.Users.Select(x => new { x.Username, x.Password, x.HasOwnPassword }),
                Sessions = site.Sessions.Values.ToList(), Devices = site.Devices.Values.ToList(), site.Data.Messages, site.Mail, site.Incidents
            }, Formatting.Indented), "application/json"));
        }

        private static IResult Incident(HttpContext ctx, Site site, System.Collections.Generic.Dictionary<string, string> q)
        {
            q.TryGetValue("authSessionKey", out var key);
            q.TryGetValue("username", out var username);
            q.TryGetValue("token", out var token);
            var user = key != null ? site.Check(key) : site.Check(token, username ?? string.Empty);
            if (user == null) return Html("Create incident", "<p>Your session has expired. Sign in again from the app.</p>", 401);
            if (user.Permissions?.CanCreateIncidents != true) return Html("Create incident", "<p>You may not create incidents.</p>", 403);
            q.TryGetValue("p", out var planId);
            q.TryGetValue("s", out var section);
            var plan = site.FindPlan(planId);
            if (plan == null) return Html("Create incident", "<p>The plan was not found.</p>", 404);
            if (ctx.Request.Method == "POST" && q.TryGetValue("title", out var title) && !string.IsNullOrWhiteSpace(title))
            {
                var number = site.AddIncident($"{user.Username}: {plan.Name}{(section == null ? "" : " / " + section)}: {title}");
                return Html("Incident created", $"<p>Incident {number} \"{E(title)}\" was created for {E(plan.Name)}.</p>");
            }
            var hidden = string.Concat(q.Where(x => x.Key != "title").Select(x => $"<input type=\"hidden\" name=\"{E(x.Key)}\" value=\"{E(x.Value)}\"/>"));
            return Html("Create incident", $"<p>Plan: {E(plan.Name)}{(section == null ? "" : ", section " + E(section))}</p>" +
                $"<form method=\"post\">{hidden}<input name=\"title\" placeholder=\"Title\"/><button type=\"submit\">Create</button></form>");
        }

        private static IResult SsoDone(HttpContext ctx, string token) =>
            Results.Redirect(WithBaseUrl(ctx, $"{BaseUrlMarker}mobile?SsoXamarinToken={Uri.EscapeDataString(token)}&Successful=Successful"));

        private static IResult SsoForm(string token, string error) => Html("Single sign-on",
            (error == null ? "" : $"<p>{E(error)}</p>") + $"<form method=\"post\" action=\"app.ashx?SsoXamarinToken={E(Uri.EscapeDataString(token))}\">" +
            "<input name=\"user\" placeholder=\"User name\"/><input name=\"password\" type=\"password\" placeholder=\"Password\"/><button type=\"submit\">Sign in</button></form>");

        private static IResult Html(string title, string body, int status = 200) =>
            Results.Content($"<!DOCTYPE html><html><head><title>{E(title)}</title></head><body><h1>{E(title)}</h1>{body}</body></html>", "text/html; charset=utf-8", null, status);

        private static string E(string text) => WebUtility.HtmlEncode(text ?? string.Empty);
    }
}
