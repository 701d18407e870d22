/*
 * Alert kinds the app can show, covering the site URL, sign-in, the privacy notice, passwords,
 * data loading and clearing, contact actions, user validation, notifications, connectivity, MDM
 * and sign-out. Values follow declaration order from zero, so inserting an entry shifts the number
 * of every entry after it.
 */
namespace CalreMex.EvneRo.Common
{
    public enum PopupAlertType
    {
        SiteUrlError,
        SignInError,
        ChangeSiteUrl,
        ChangeSiteUrlAndSignOut,
        PrivacyNoticeConfirmation,
        PrivacyNoticeNotAccepted,
        ErrorResettingApp,
        PasswordRecoverySuccess,
        PasswordRecoveryError,
        SetNewPassword,
        PasswordChangeSuccess,
        PasswordChangeError,
        PasswordSetSuccess,
        PasswordSetError,
        DataLoadingError,
        ClearData,
        DataClearingError,
        CopyToClipboardError,
        DialNumberError,
        ComposeSmsError,
        ComposeEmailError,
        OpenWebAddressError,
        OpenFileError,
        UserInvalid,
        UserCredentialsRequired,
        OnlineSignInRequired,
        DataChanged,
        DisablePushNotifications,
        NoRecipientsSelected,
        NotificationSuccess,
        NotificationFailure,
        NotConnected,
        PushNotificationError,
        MdmRequired,
        SignOut
    }
}
