// A stand-in of the site server for this project: the JSON API under api/mobile/ (Newtonsoft JSON, Bearer session keys,
// 401 for bad credentials or an expired session, 400 {"Message"} for a rejected request, 404 for an unknown id).
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using CalreMex.EvneRo.Common.Entities;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CalreMex.EvneRo.Stubs.Server
{
    public static class JsonApi
    {
        public const string Path = "api/mobile";

        public static void Map(IEndpointRouteBuilder app, Site site)
        {
            var api = app.MapGroup(Path);
            var s = site.Settings;

            api.MapGet("site/status", (HttpContext ctx) => Json(ctx, new { IsOnline = true }));
            api.MapGet("site/config", (HttpContext ctx) => Json(ctx, new
            {
                s.CodeBaseVersion, s.BrandingColor, s.UserValidationInterval, s.UserInactivityTimeout, s.IsGdprEnabled, s.IsSsoEnabled, s.IsMdmRequired,
                s.DisableDownloadingAttachments, s.DisableStoringAttachments, s.DisableAnalytics, s.SupportsNotificationHistory, s.SendToWorkDevicesOnly, s.UseJsonApi
            }));
            api.MapGet("site/support", (HttpContext ctx) => Json(ctx, site.Data.Support ?? new SupportInfo()));

            api.MapPost("sessions", async (HttpContext ctx) =>
            {
                var body = await Body(ctx);
                var session = site.SignIn(Str(body, "Username"), Str(body, "Password"), out var error);
                return session == null ? Error(ctx, 401, error) : Json(ctx, AuthSession(session));
            });
            api.MapPost("sessions/sso", async (HttpContext ctx) =>
            {
                var session = site.SignInSso(Str(await Body(ctx), "Token"), out var error);
                return session == null ? Error(ctx, 401, error) : Json(ctx, AuthSession(session));
            });
            api.MapPut("sessions/current", (HttpContext ctx) =>
                site.Extend(Key(ctx)) is Session session ? Json(ctx, AuthSession(session)) : Error(ctx, 401, "The session has expired."));
            api.MapDelete("sessions/current", (HttpContext ctx) => Signed(ctx, site, user =>
            {
                site.SignOut(Key(ctx));
                return Results.NoContent();
            }));

            api.MapGet("user", (HttpContext ctx) => Signed(ctx, site, user => Json(ctx, new
            {
                user.Username, Name = user.DisplayName, user.HasOwnPassword, Permissions = user.Permissions ?? new UserPermissions(),
                IsValid = !user.IsDisabled, AuthenticationType = user.IsSso ? "Sso" : "AuthToken", IsAuthenticated = true
            })));
            api.MapPost("password/reset", async (HttpContext ctx) =>
                site.ResetPassword(Str(await Body(ctx), "Username")) is string error ? Error(ctx, 400, error) : Results.NoContent());
            api.MapPut("user/password", async (HttpContext ctx) =>
            {
                var body = await Body(ctx);
                return Signed(ctx, site, user =>
                    site.ChangePassword(user, Str(body, "OldPassword"), Str(body, "NewPassword")) is string error ? Error(ctx, 400, error) : Results.NoContent());
            });

            api.MapGet("plans", (HttpContext ctx) => Signed(ctx, site, user =>
                Json(ctx, site.Data.Plans.Select(x => new { Type = 0, Id = int.Parse(x.Id), EntityId = x.Id, x.Name, LastUpdatedDate = x.UpdatedDate }))));
            api.MapGet("plans/{id}", (HttpContext ctx, string id) => Signed(ctx, site, user =>
            {
                var plan = site.FindPlan(id);
                if (plan?.DataItem == null) return Error(ctx, 404, "The plan was not found.");
                var item = (JObject)plan.DataItem.DeepClone();
                item["EntityId"] = int.Parse(plan.Id);
                item["Name"] = plan.Name;
                item["LastUpdatedDate"] = plan.UpdatedDate;
                return Json(ctx, item);
            }));
            api.MapGet("attachments/{id}", (HttpContext ctx, string id) => Signed(ctx, site, user => Attachment(ctx, site, id)));

            api.MapPut("device/token", async (HttpContext ctx) =>
            {
                var token = Str(await Body(ctx), "DeviceToken");
                return Signed(ctx, site, user =>
                {
                    if (string.IsNullOrEmpty(token) || string.IsNullOrEmpty(XmlApi.DeviceId(ctx))) return Error(ctx, 400, "A device token and device id are needed.");
                    site.SetDevice(XmlApi.DeviceId(ctx), user, token, ctx.Request.Headers["X-DeviceOsType"].FirstOrDefault());
                    return Results.NoContent();
                });
            });
            api.MapDelete("device/token", (HttpContext ctx) => site.RemoveDevice(XmlApi.DeviceId(ctx)) ? Results.NoContent() : Error(ctx, 404, "The device has no token."));

            api.MapPost("notifications", async (HttpContext ctx) =>
            {
                var b = await Body(ctx);
                return Signed(ctx, site, user =>
                {
                    var recipients = (Get(b, "Recipients") as JArray)?.Select(x => (string)x).ToList();
                    var error = site.Notify(user, recipients, Str(b, "Message"), Bool(b, "SendMobileAppNotification"), Bool(b, "SendSmsNotification"),
                        Bool(b, "SendEmailNotification"), Bool(b, "SendVoiceNotification"));
                    return error == null ? Results.NoContent() : Error(ctx, 400, error);
                });
            });

            api.MapGet("messages", (HttpContext ctx, int? limit) => Signed(ctx, site, user =>
                Json(ctx, new { Folders = new[] { Folder(site, user, 0, limit) } })));
            api.MapGet("messages/{folderType}", (HttpContext ctx, string folderType, int? offset, int? limit) => Signed(ctx, site, user =>
                Enum.TryParse<MessageFolderType>(folderType, true, out var type) && Enum.IsDefined(type)
                    ? Json(ctx, Folder(site, user, offset ?? 0, limit))
                    : Error(ctx, 404, "The folder was not found.")));
            api.MapPost("messages/read-status", async (HttpContext ctx) =>
            {
                var body = await Body(ctx);
                return Signed(ctx, site, user =>
                {
                    foreach (var status in (body as JArray ?? new JArray()).OfType<JObject>())
                        site.SetRead(user, Get(status, "MessageId")?.Type == JTokenType.Integer ? (int)Get(status, "MessageId") : 0, Bool(status, "IsRead"));
                    return Results.NoContent();
                });
            });
        }

        /// <summary>A page of the user's Alerts folder; UnreadMessageIds covers the whole folder.</summary>
        private static object Folder(Site site, UserData user, int offset, int? limit)
        {
            var messages = site.MessagesOf(user);
            return new
            {
                Type = MessageFolderType.Alerts,
                Messages = messages.Skip(Math.Max(offset, 0)).Take(limit ?? int.MaxValue)
                    .Select(x => new { x.Id, x.CreatedDate, x.Subject, x.Text, x.EntityId, x.SectionId, IsRead = site.IsRead(x, user) }).ToList(),
                TotalCount = messages.Count,
                UnreadMessageIds = messages.Where(x => !site.IsRead(x, user)).Select(x => x.Id).ToList()
            };
        }

        internal static IResult Attachment(HttpContext ctx, Site site, string id)
        {
            var attachment = site.Data.Attachments.FirstOrDefault(x => x.Id == id);
            if (attachment == null) return Error(ctx, 404, "The attachment was not found.");
            if (site.Settings.DisableDownloadingAttachments) return Error(ctx, 403, "Downloading attachments is disabled on this site.");
            return Results.File(attachment.Bytes(), attachment.MimeType, attachment.FileName);
        }

        private static object AuthSession(Session session) => new { session.Key, session.ExpiresAt };

        private static string Key(HttpContext ctx)
        {
            var header = ctx.Request.Headers.Authorization.FirstOrDefault();
            return header != null && header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? header.Substring(7).Trim() : null;
        }

        private static IResult Signed(HttpContext ctx, Site site, Func<UserData, IResult> handle) =>
            site.Check(Key(ctx)) is UserData user ? handle(user) : Error(ctx, 401, "The session has expired or the key is not known.");

        private static async Task<JToken> Body(HttpContext ctx)
        {
            // The reader drops a UTF-8 byte order mark; an empty or malformed body reads as an empty object.
            var text = await new StreamReader(ctx.Request.Body, Encoding.UTF8).ReadToEndAsync();
            try { return JToken.Parse(string.IsNullOrWhiteSpace(text) ? "{}" : text); }
            catch (JsonReaderException) { return new JObject(); }
        }

        private static JToken Get(JToken o, string name) => (o as JObject)?.GetValue(name, StringComparison.OrdinalIgnoreCase);

        private static string Str(JToken o, string name) => Get(o, name)?.Type == JTokenType.String ? (string)Get(o, name) : null;

        private static bool Bool(JToken o, string name) => Get(o, name)?.Type == JTokenType.Boolean && (bool)Get(o, name);

        internal static IResult Error(HttpContext ctx, int status, string message) => Json(ctx, new { Message = message }, status);

        private static IResult Json(HttpContext ctx, object value, int status = 200) =>
            Results.Text(Pages.WithBaseUrl(ctx, JsonConvert.SerializeObject(value)), "application/json; charset=utf-8", Encoding.UTF8, status);
    }
}
