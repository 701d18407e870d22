/*
 * Base class for events in the Security category. It defines the security event names and the
 * Authentication Type property, with the Online, Offline and External values used by the sign-in
 * subclasses.
 */
using System;

namespace CalreMex.EvneRo.Common.Analytics
{
    public abstract class SecurityAnalyticEvent : AnalyticEvent
    {
        /// <summary>
        /// Sign-in success and sign-in failure each use a single event name, and the Authentication
        /// Type property tells the online, offline and external variants apart.
        /// </summary>
        protected const string UserSignedInEventName = "User Signed In";
        protected const string UserSignInFailedEventName = "User Sign In Failed";
        protected const string UserSignedOutEventName = "User Signed Out";
        protected const string UserSessionTimedOutEventName = "User Session Timed Out";
        protected const string PasswordResetEventName = "Password Reset";
        protected const string PasswordChangeEventName = "Password Change";
        
        protected const string AuthTypePropertyName = "Authentication Type";

        protected const string OnlineAuthenticationMode = "Online";
        protected const string OfflineAuthenticationMode = "Offline";
        protected const string ExternalAuthenticationMode = "External";

        private const string CategoryName = "Security";

        protected SecurityAnalyticEvent(string name) : base(CategoryName, name)
        {
        }
    }
}
