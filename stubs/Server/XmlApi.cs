// A stand-in of the site server for this project: the legacy XML API (service/evnero.svc/<method>), read and written
// with the app's own request and response classes (Common Dtos and Entities) through XmlSerializer, so the wire is the app's.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Dtos;
using CalreMex.EvneRo.Common.Entities;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace CalreMex.EvneRo.Stubs.Server
{
    public static class XmlApi
    {
        public const string Path = "service/evnero.svc";
        private static readonly ConcurrentDictionary<Type, XmlSerializer> Serializers = new ConcurrentDictionary<Type, XmlSerializer>();

        public static void Map(IEndpointRouteBuilder app, Site site)
        {
            var api = app.MapGroup(Path);

            Post<EntityListRequest>(api, "entities", (ctx, r) =>
            {
                // The availability probe sends empty credentials and gets an empty list.
                if (string.IsNullOrEmpty(r.Username) && string.IsNullOrEmpty(r.Token)) return new EntityListResponse();
                if (site.Check(r.Token, r.Username ?? string.Empty) == null) return Unauthorized(ctx, new EntityListResponse());
                return new EntityListResponse { Entities = site.Data.Plans.Select(x => new EntityRef { Id = x.Id, Name = x.Name, UpdatedDate = x.UpdatedDate }).ToArray() };
            });

            Post<SiteConfigRequest>(api, "siteconfig", (ctx, r) => new SiteConfigResponse
            {
                BrandingColor = site.Settings.BrandingColor,
                IsGdprEnabled = site.Settings.IsGdprEnabled,
                IsSsoEnabled = site.Settings.IsSsoEnabled,
                Version = site.Settings.CodeBaseVersion,
                IsMdmRequired = site.Settings.IsMdmRequired,
                DisableDownloadingAttachments = site.Settings.DisableDownloadingAttachments,
                DisableStoringAttachments = site.Settings.DisableStoringAttachments,
                DisableAnalytics = site.Settings.DisableAnalytics,
                UseJsonApi = site.Settings.UseJsonApi
            });

            Post<AuthRequest>(api, "auth", (ctx, r) =>
            {
                var session = site.SignIn(r.Username, r.Password, out var error);
                return Auth(ctx, site, session, error, r.DeviceToken, r.DeviceType);
            });

            Post<AuthSsoRequest>(api, "authsso", (ctx, r) =>
            {
                var session = site.SignInSso(r.Token, out var error);
                return Auth(ctx, site, session, error, r.DeviceToken, r.DeviceType);
            });

            Post<RetrievePasswordRequest>(api, "retrievepassword", (ctx, r) =>
            {
                var error = site.ResetPassword(r.Username);
                return new RetrievePasswordResponse { IsSuccess = error == null, Message = error ?? "A new password has been sent to your e-mail address." };
            });

            Post<ChangePasswordRequest>(api, "changepassword", (ctx, r) =>
            {
                var error = site.ChangePassword(site.FindUser(r.Username), r.OldPassword, r.NewPassword);
                return new ChangePasswordResponse { IsSuccess = error == null, Message = error ?? "The password has been changed." };
            });

            Post<EntityRequest>(api, "entity", (ctx, r) =>
            {
                if (site.Check(r.Token, r.Username ?? string.Empty) == null) return Unauthorized(ctx, new EntityResponse { Id = r.EntityId });
                var plan = site.FindPlan(r.EntityId);
                if (plan == null)
                {
                    ctx.Response.StatusCode = StatusCodes.Status404NotFound;
                    return new EntityResponse { Id = r.EntityId };
                }
                return new EntityResponse { Id = plan.Id, Name = plan.Name, UpdatedDate = plan.UpdatedDate, Sections = plan.Sections };
            });

            Post<ValidationRequest>(api, "validate", (ctx, r) => new ValidationResponse { IsValid = site.FindUser(r.Username) is UserData user && !user.IsDisabled });

            Post<SupportRequest>(api, "supportPage", (ctx, r) =>
            {
                var support = site.Data.Support ?? new SupportInfo();
                return site.Check(r.Token, r.Username ?? string.Empty) == null
                    ? new SupportResponse()
                    : new SupportResponse { IsSuccess = true, Text = support.Message, Contact = support.ContactName, Email = support.Email, Phone = support.Phone, Url = support.Url };
            });

            Post<RemoveDeviceTokenRequest>(api, "removeDeviceToken", (ctx, r) =>
            {
                if (site.Check(r.Token, r.Username ?? string.Empty) == null) return new RemoveDeviceTokenResponse { Message = "The session has expired." };
                site.RemoveDevice(DeviceId(ctx));
                return new RemoveDeviceTokenResponse { IsSuccess = true };
            });

            Post<NotificationRequest>(api, "mobileappnotify", (ctx, r) =>
            {
                var user = site.Check(r.Token, r.Username ?? string.Empty);
                var error = user == null ? "The session has expired." : site.Notify(user, r.Recipients, r.Message, r.SendMobileApp, r.SendSms, r.SendEmail, false);
                return new NotificationResponse { IsSuccess = error == null };
            });

            Post<DeviceTokenRequest>(api, "devicetoken", (ctx, r) =>
            {
                var user = site.Check(r.Token, r.Username ?? string.Empty);
                if (user == null) return new DeviceTokenResponse { Message = "The session has expired." };
                if (string.IsNullOrEmpty(r.DeviceToken)) return new DeviceTokenResponse { Message = "No device token was given." };
                site.SetDevice(DeviceId(ctx), user, r.DeviceToken, r.DeviceType);
                return new DeviceTokenResponse { IsSuccess = true };
            });

            Post<SignOutRequest>(api, "signout", (ctx, r) =>
            {
                if (site.Check(r.Token, r.Username ?? string.Empty) == null) return new SignOutResponse();
                site.SignOut(r.Token);
                site.RemoveDevice(DeviceId(ctx));
                return new SignOutResponse { IsSuccess = true };
            });
        }

        private static AuthResponse Auth(HttpContext ctx, Site site, Session session, string error, string deviceToken, string deviceType)
        {
            if (session == null) return new AuthResponse { Message = error };
            var user = site.FindUser(session.Username);
            var permissions = user.Permissions ?? new UserPermissions();
            site.SetDevice(DeviceId(ctx), user, deviceToken, deviceType);
            return new AuthResponse
            {
                IsSuccess = true,
                Username = user.Username,
                ExpiryDate = session.ExpiresAt.ToLocalTime(),
                Token = session.Key,
                RefreshFrequency = site.Settings.RefreshFrequency,
                ValidationCheck = site.Settings.UserValidationInterval,
                HasOwnPassword = user.HasOwnPassword,
                IsValid = true,
                SoftEntryTimeout = site.Settings.UserInactivityTimeout,
                CanCreateIncidents = permissions.CanCreateIncidents,
                BrandingColor = site.Settings.BrandingColor,
                CanSendEmail = permissions.CanSendEmailNotifications,
                CanSendMobileApp = permissions.CanSendMobileAppNotifications,
                CanSendSms = permissions.CanSendSmsNotifications
            };
        }

        private static T Unauthorized<T>(HttpContext ctx, T body)
        {
            ctx.Response.StatusCode = StatusCodes.Status401Unauthorized;
            return body;
        }

        internal static string DeviceId(HttpContext ctx) => ctx.Request.Headers["X-DeviceId"].FirstOrDefault();

        /// <summary>Maps one method: the body is read as the app's request class and the reply written with XmlSerializer.</summary>
        private static void Post<T>(RouteGroupBuilder api, string method, Func<HttpContext, T, object> handle) where T : class =>
            api.MapPost(method, async (HttpContext ctx) =>
            {
                var body = new MemoryStream();
                await ctx.Request.Body.CopyToAsync(body);
                body.Position = 0;
                object reply;
                try
                {
                    var request = (T)Serializers.GetOrAdd(typeof(T), x => new XmlSerializer(x)).Deserialize(body);
                    reply = handle(ctx, request);
                }
                catch (InvalidOperationException e)
                {
                    ctx.Response.StatusCode = StatusCodes.Status400BadRequest;
                    reply = new NetworkError { Message = "The request is not a valid " + typeof(T).Name + ": " + e.Message };
                }
                await Write(ctx, reply);
            });

        private static async Task Write(HttpContext ctx, object reply)
        {
            var text = new StringBuilder();
            var namespaces = new XmlSerializerNamespaces();
            namespaces.Add(string.Empty, string.Empty);
            using (var writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
                Serializers.GetOrAdd(reply.GetType(), x => new XmlSerializer(x)).Serialize(writer, reply, namespaces);
            ctx.Response.ContentType = "application/xml; charset=utf-8";
            await ctx.Response.WriteAsync(Pages.WithBaseUrl(ctx, text.ToString()), Encoding.UTF8);
        }
    }
}
