// A stand-in of the site server for this project: the site's data, loaded from its data file, and the rules the
// server keeps in memory (sessions, passwords, notifications, message boxes, devices, single sign-on, incidents).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using CalreMex.EvneRo.Common.Entities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CalreMex.EvneRo.Stubs.Server
{
    /// <summary>The site's config (what site/config and siteconfig report) and the server's own rules.</summary>
    public class SiteSettings : SiteConfig
    {
        public int RefreshFrequency { get; set; }
        public int SessionMinutes { get; set; } = 60;
        public int MinPasswordLength { get; set; } = 6;
        /// <summary>Single sign-on user the identity page signs in at once (as a signed-in browser would); null shows its form.</summary>
        public string SsoAutoUser { get; set; }
        public string PrivacyNotice { get; set; }
    }

    public class UserData
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string DisplayName { get; set; }
        public string Email { get; set; }
        public bool HasOwnPassword { get; set; }
        /// <summary>Signs in through single sign-on only; Password is then the identity page's password.</summary>
        public bool IsSso { get; set; }
        public bool IsDisabled { get; set; }
        /// <summary>The contact id the plans carry for this user (notificationRecipientid / NotificationRecipientId).</summary>
        public string RecipientId { get; set; }
        public UserPermissions Permissions { get; set; } = new UserPermissions();
    }

    public class PlanData
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public DateTime UpdatedDate { get; set; }
        /// <summary>The plan as the XML API sends it.</summary>
        public EntitySection[] Sections { get; set; }
        /// <summary>The plan as the JSON API sends it (DataItem tree; ids are numbered on load).</summary>
        public JObject DataItem { get; set; }
    }

    public class AttachmentData
    {
        public string Id { get; set; }
        public string FileName { get; set; }
        public string MimeType { get; set; }
        public string Base64 { get; set; }
        public string Text { get; set; }
        public byte[] Bytes() => Base64 != null ? Convert.FromBase64String(Base64) : System.Text.Encoding.UTF8.GetBytes(Text ?? string.Empty);
    }

    public class MessageData
    {
        public int Id { get; set; }
        public DateTime CreatedDate { get; set; }
        public string Subject { get; set; }
        public string Text { get; set; }
        public string EntityId { get; set; }
        public string SectionId { get; set; }
        public string Sender { get; set; }
        public List<string> Recipients { get; set; } = new List<string>();
        public List<string> ReadBy { get; set; } = new List<string>();
        public List<string> Channels { get; set; } = new List<string>();
    }

    public class SiteData
    {
        public SiteSettings Site { get; set; } = new SiteSettings();
        public SupportInfo Support { get; set; }
        public List<UserData> Users { get; set; } = new List<UserData>();
        public List<PlanData> Plans { get; set; } = new List<PlanData>();
        public List<AttachmentData> Attachments { get; set; } = new List<AttachmentData>();
        public List<MessageData> Messages { get; set; } = new List<MessageData>();
    }

    public class Session
    {
        public string Key { get; set; }
        public string Username { get; set; }
        public DateTime ExpiresAt { get; set; }
    }

    public class Device
    {
        public string DeviceId { get; set; }
        public string Username { get; set; }
        public string Token { get; set; }
        public string Type { get; set; }
    }

    public class Site
    {
        private readonly object gate = new object();

        public SiteData Data { get; private set; }
        public Dictionary<string, Session> Sessions { get; } = new Dictionary<string, Session>();
        public Dictionary<string, Device> Devices { get; } = new Dictionary<string, Device>();
        /// <summary>Single sign-on tokens the identity page has completed, with the user each signs in.</summary>
        public Dictionary<string, string> SsoTokens { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>E-mails the site has sent (new passwords).</summary>
        public List<string> Mail { get; } = new List<string>();
        public List<string> Incidents { get; } = new List<string>();

        public SiteSettings Settings => Data.Site;

        public static Site Load(string path)
        {
            var data = JsonConvert.DeserializeObject<SiteData>(File.ReadAllText(path));
            foreach (var plan in data.Plans.Where(x => x.DataItem != null))
            {
                var nextId = 1;
                Number(plan.DataItem, ref nextId);
            }
            return new Site { Data = data };
        }

        /// <summary>Gives every DataItem node of a tree a unique id and, when missing, its Type (0 node with Items, 1 leaf).</summary>
        private static void Number(JObject item, ref int nextId)
        {
            item["Id"] = nextId++;
            if (item["Type"] == null) item["Type"] = item["Items"] is JArray ? 0 : 1;
            if (item["Items"] is JArray items)
                foreach (var child in items.OfType<JObject>()) Number(child, ref nextId);
        }

        public UserData FindUser(string username) =>
            string.IsNullOrWhiteSpace(username) ? null : Data.Users.FirstOrDefault(x => x.Username.Equals(username.Trim(), StringComparison.OrdinalIgnoreCase));

        public UserData FindRecipient(string recipientId) => Data.Users.FirstOrDefault(x => string.Equals(x.RecipientId, recipientId, StringComparison.OrdinalIgnoreCase));

        public PlanData FindPlan(string id) => Data.Plans.FirstOrDefault(x => x.Id == id);

        /// <summary>Checks the password and opens a session; on failure returns null and the reason.</summary>
        public Session SignIn(string username, string password, out string error)
        {
            lock (gate)
            {
                var user = FindUser(username);
                error = user?.IsSso == true ? "This user signs in through single sign-on."
                      : user == null || user.Password != password ? "The user name or password is incorrect."
                      : user.IsDisabled ? "This account is disabled." : null;
                return error == null ? Open(user) : null;
            }
        }

        /// <summary>Signs in the user of a completed single sign-on token; a token is good once.</summary>
        public Session SignInSso(string token, out string error)
        {
            lock (gate)
            {
                var user = token != null && SsoTokens.TryGetValue(token, out var username) ? FindUser(username) : null;
                if (token != null) SsoTokens.Remove(token);
                error = user == null ? "The single sign-on did not complete." : user.IsDisabled ? "This account is disabled." : null;
                return error == null ? Open(user) : null;
            }
        }

        /// <summary>The identity page's check: an SSO user's own password completes the token.</summary>
        public bool CompleteSso(string token, string username, string password, bool trusted)
        {
            lock (gate)
            {
                var user = FindUser(username);
                if (string.IsNullOrWhiteSpace(token) || user == null || !user.IsSso || !trusted && user.Password != password) return false;
                SsoTokens[token] = user.Username;
                return true;
            }
        }

        private Session Open(UserData user)
        {
            var session = new Session { Key = Guid.NewGuid().ToString(), Username = user.Username, ExpiresAt = DateTime.UtcNow.AddMinutes(Settings.SessionMinutes) };
            Sessions[session.Key] = session;
            return session;
        }

        /// <summary>The user of a live session key (JSON Bearer key, or XML token with its user name); null when unknown or expired.</summary>
        public UserData Check(string key, string username = null)
        {
            lock (gate)
            {
                if (string.IsNullOrEmpty(key) || !Sessions.TryGetValue(key, out var session)) return null;
                if (session.ExpiresAt <= DateTime.UtcNow) { Sessions.Remove(key); return null; }
                if (username != null && !session.Username.Equals(username.Trim(), StringComparison.OrdinalIgnoreCase)) return null;
                var user = FindUser(session.Username);
                return user == null || user.IsDisabled ? null : user;
            }
        }

        public Session Extend(string key)
        {
            lock (gate)
            {
                if (Check(key) == null) return null;
                var session = Sessions[key];
                session.ExpiresAt = DateTime.UtcNow.AddMinutes(Settings.SessionMinutes);
                return session;
            }
        }

        public void SignOut(string key)
        {
            lock (gate) Sessions.Remove(key);
        }

        /// <summary>Changes a password when the old one matches; the user then has an own password. Returns the error, or null.</summary>
        public string ChangePassword(UserData user, string oldPassword, string newPassword)
        {
            lock (gate)
            {
                if (user == null || user.IsSso || user.Password != oldPassword) return "The current password is incorrect.";
                if (string.IsNullOrEmpty(newPassword) || newPassword.Length < Settings.MinPasswordLength) return $"The new password must have at least {Settings.MinPasswordLength} characters.";
                if (newPassword == oldPassword) return "The new password must differ from the current one.";
                user.Password = newPassword;
                user.HasOwnPassword = true;
                return null;
            }
        }

        /// <summary>Sets a new site-issued password and mails it to the user; the user must then set an own one.</summary>
        public string ResetPassword(string username)
        {
            lock (gate)
            {
                var user = FindUser(username);
                if (user == null) return "The user name is not known.";
                if (user.IsSso) return "This user signs in through single sign-on.";
                user.Password = "R" + RandomNumberGenerator.GetHexString(9, true);
                user.HasOwnPassword = false;
                Mail.Add($"To: {user.Email ?? user.Username}; Subject: Your new password; Body: Your new password is {user.Password}");
                Console.WriteLine("Site mail: " + Mail.Last());
                return null;
            }
        }

        /// <summary>Stores a notification as a message in the box of every user among the recipient ids. Returns the error, or null.</summary>
        public string Notify(UserData sender, IList<string> recipients, string text, bool app, bool sms, bool email, bool voice)
        {
            lock (gate)
            {
                var p = sender.Permissions ?? new UserPermissions();
                if (recipients == null || recipients.Count == 0) return "No recipients were given.";
                if (string.IsNullOrWhiteSpace(text)) return "The message is empty.";
                if (!app && !sms && !email && !voice) return "No way of sending was chosen.";
                if (app && !p.CanSendMobileAppNotifications || sms && !p.CanSendSmsNotifications || email && !p.CanSendEmailNotifications || voice && !p.CanSendVoiceNotifications)
                    return "You may not send notifications this way.";
                var channels = new[] { app ? "MobileApp" : null, sms ? "Sms" : null, email ? "Email" : null, voice ? "Voice" : null }.Where(x => x != null).ToList();
                Data.Messages.Add(new MessageData
                {
                    Id = Data.Messages.Select(x => x.Id).DefaultIfEmpty().Max() + 1,
                    CreatedDate = DateTime.UtcNow,
                    Subject = "Notification from " + (sender.DisplayName ?? sender.Username),
                    Text = text,
                    Sender = sender.Username,
                    Recipients = recipients.Select(FindRecipient).Where(x => x != null).Select(x => x.Username).Distinct().ToList(),
                    Channels = channels
                });
                return null;
            }
        }

        /// <summary>The user's messages, newest first.</summary>
        public List<MessageData> MessagesOf(UserData user)
        {
            lock (gate) return Data.Messages.Where(x => x.Recipients.Contains(user.Username, StringComparer.OrdinalIgnoreCase)).OrderByDescending(x => x.CreatedDate).ThenByDescending(x => x.Id).ToList();
        }

        public bool IsRead(MessageData message, UserData user)
        {
            lock (gate) return message.ReadBy.Contains(user.Username, StringComparer.OrdinalIgnoreCase);
        }

        public void SetRead(UserData user, int messageId, bool isRead)
        {
            lock (gate)
            {
                var message = Data.Messages.FirstOrDefault(x => x.Id == messageId && x.Recipients.Contains(user.Username, StringComparer.OrdinalIgnoreCase));
                if (message == null) return;
                message.ReadBy.RemoveAll(x => x.Equals(user.Username, StringComparison.OrdinalIgnoreCase));
                if (isRead) message.ReadBy.Add(user.Username);
            }
        }

        public void SetDevice(string deviceId, UserData user, string token, string type)
        {
            if (string.IsNullOrEmpty(deviceId) || string.IsNullOrEmpty(token)) return;
            lock (gate) Devices[deviceId] = new Device { DeviceId = deviceId, Username = user.Username, Token = token, Type = type };
        }

        public bool RemoveDevice(string deviceId)
        {
            lock (gate) return deviceId != null && Devices.Remove(deviceId);
        }

        public void Touch(PlanData plan)
        {
            var now = DateTime.UtcNow.Ticks;
            lock (gate) plan.UpdatedDate = new DateTime(now - now % TimeSpan.TicksPerSecond, DateTimeKind.Utc);
        }

        public int AddIncident(string text)
        {
            lock (gate) { Incidents.Add(text); return Incidents.Count; }
        }
    }
}
