/*
 * Turns alert and menu type codes into concrete UI requests. The alert methods look up a localized
 * caption and message for a PopupAlertType through GetTexts. They pass these to the popup alert
 * service as either an OK alert or an OK/Cancel confirmation, and the caller may override the
 * message. DisplayPopupMenuAsync chooses a fixed list of actions for each PopupMenuType, checking
 * device capabilities only for telephone menus. It turns each action into a labelled item through
 * GetPopupMenuItem and returns the action the popup menu service reports. Between calls nothing is
 * kept except the three injected services.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Extensions;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Localization;

namespace CalreMex.EvneRo.Services.UserInteraction
{
    /// <inheritdoc />
    public class UserInteractionService : IUserInteractionService
    {
        /// <summary>
        /// The alert methods use only popupAlertService; popupMenuService and
        /// deviceInformationService are read only by DisplayPopupMenuAsync.
        /// </summary>
        private readonly IPopupAlertService popupAlertService;
        private readonly IPopupMenuService popupMenuService;
        private readonly IDeviceInformationService deviceInformationService;

        /// <summary>
        /// Initializes a new instance of the <see cref="UserInteractionService"/> class.
        /// </summary>
        /// <param name="popupAlertService">The popup alert service.</param>
        /// <param name="popupMenuService">The popup menu service.</param>
        /// <param name="deviceInformationService">The device information service.</param>
        public UserInteractionService(IPopupAlertService popupAlertService, IPopupMenuService popupMenuService,
            IDeviceInformationService deviceInformationService)
        {
            this.popupAlertService = popupAlertService;
            this.popupMenuService = popupMenuService;
            this.deviceInformationService = deviceInformationService;
        }

        #region Overrides of IUserInteractionService

        /// <inheritdoc />
        public async Task DisplayPopupAlertAsync(PopupAlertType popupAlertType)
        {
            // Passing the type's default message gives the same outcome as passing null. The
            // overload below falls back to that same localized message whenever it receives blank
            // text.
            await this.DisplayPopupAlertAsync(popupAlertType, this.GetTexts(popupAlertType)?.Message);
        }

        /// <inheritdoc />
        public async Task DisplayPopupAlertAsync(PopupAlertType popupAlertType, string message)
        {
            // For an alert type with no case in GetTexts, texts is null. The null-conditional
            // reads then give a null caption and a null default message instead of throwing, and
            // the popup is still requested.
            AlertTexts texts = this.GetTexts(popupAlertType);
            // Whitespace counts as missing. A message of only spaces is replaced by the type's
            // localized message, while any non-blank text from the caller is kept as is.
            if (string.IsNullOrWhiteSpace(message)) message = texts?.Message;
            // This await has no ConfigureAwait(false), unlike the confirmation overload that
            // delegates, so the method resumes on the captured context after the alert completes.
            await this.popupAlertService.DisplayOkPopupAlertAsync(texts?.Caption, message);
        }

        /// <inheritdoc />
        public async Task<bool> DisplayPopupConfirmationAsync(PopupAlertType popupAlertType)
        {
            // Same default-message fallback as the alert overload. ConfigureAwait(false) lets the
            // result return without resuming on the captured context.
            return await this.DisplayPopupConfirmationAsync(popupAlertType, this.GetTexts(popupAlertType)?.Message)
                .ConfigureAwait(false);
        }

        /// <inheritdoc />
        public async Task<bool> DisplayPopupConfirmationAsync(PopupAlertType popupAlertType, string message)
        {
            // Same handling of null texts and blank messages as DisplayPopupAlertAsync, but routed
            // to the OK/Cancel popup.
            AlertTexts texts = this.GetTexts(popupAlertType);
            if (string.IsNullOrWhiteSpace(message)) message = texts?.Message;
            // The bool is whatever the popup alert service reports for the user's choice, passed
            // through unchanged.
            return await this.popupAlertService.DisplayOkCancelPopupAlertAsync(texts?.Caption, message);
        }

        /// <inheritdoc />
        public async Task<PopupMenuAction> DisplayPopupMenuAsync(PopupMenuType popupMenuType)
        {
            // Every branch of the switch assigns a new list, so the item-building loop below
            // always gets a non-null sequence.
            IList<PopupMenuAction> popupMenuActions;
            switch (popupMenuType)
            {
                // The order inside each list is the order in which items are built and handed to
                // the menu service.
                case PopupMenuType.TextAction:
                    popupMenuActions = new List<PopupMenuAction>
                    {
                        PopupMenuAction.View,
                        PopupMenuAction.CopyToClipboard
                    };
                    break;
                // Telephone menus are the only type whose contents depend on the device.
                case PopupMenuType.TelephoneAction:
                    {
                        // The capabilities value may be null. Comparing the null-conditional
                        // result with == true treats null the same as a device that lacks the call
                        // capability.
                        var deviceCapabilities = this.deviceInformationService.GetDeviceCapabilities();
                        // For example, a device reporting CanMakeCalls gets three items: copy,
                        // dial and SMS. A device without it, or with null capabilities, gets only
                        // copy.
                        if (deviceCapabilities?.HasFlagFast(DeviceCapabilities.CanMakeCalls) == true)
                        {
                            popupMenuActions = new List<PopupMenuAction>
                            {
                                PopupMenuAction.CopyToClipboard,
                                PopupMenuAction.DialNumber,
                                PopupMenuAction.ComposeSms
                            };
                        }
                        else
                        {
                            popupMenuActions = new List<PopupMenuAction>
                            {
                                PopupMenuAction.CopyToClipboard
                            };
                        }

                        break;
                    }
                // Email menus offer copy and compose, with no capability check.
                case PopupMenuType.EmailAction:
                    popupMenuActions = new List<PopupMenuAction>
                    {
                        PopupMenuAction.CopyToClipboard,
                        PopupMenuAction.ComposeEmail
                    };
                    break;
                // Web addresses get a single open action and no copy option.
                case PopupMenuType.WebAddressAction:
                    popupMenuActions = new List<PopupMenuAction>
                    {
                        PopupMenuAction.OpenWebAddress
                    };
                    break;
                // An unmapped menu type yields a new empty list. The menu service is then still
                // called, with no items, instead of this method throwing.
                default:
                    popupMenuActions = Enumerable.Empty<PopupMenuAction>().ToList();
                    break;
            }

            var popupMenuItems = new List<PopupMenuItem>();
            // GetPopupMenuItem throws for any action it does not map. Every action in the lists
            // above has a case there, so adding an action to a list also needs a matching case in
            // that method.
            foreach (var popupMenuAction in popupMenuActions)
            {
                popupMenuItems.Add(this.GetPopupMenuItem(popupMenuAction));
            }

            // All menu types share one caption. The action the menu service returns becomes this
            // method's result.
            return await this.popupMenuService.DisplayPopupMenuAsync(LocalizedResources.UserInteractionService_DataFieldActionCaption, popupMenuItems);
        }
        #endregion

        #region private methods

        /// <summary>
        /// Gets the alert texts for the specified alert type.
        /// </summary>
        /// <param name="popupAlertType">The alert type.</param>
        /// <returns></returns>
        private AlertTexts GetTexts(PopupAlertType popupAlertType)
        {
            // Each case builds a new AlertTexts that pairs the caption and message resources for
            // one alert type. Because every call creates a fresh instance, callers never share an
            // object.
            switch (popupAlertType)
            {
                case PopupAlertType.SiteUrlError:
                    return new AlertTexts
                    {
                        Caption = LocalizedResources.UserInteractionService_SiteUrlErrorCaption,
                        Message = LocalizedResources.UserInteractionService_SiteUrlErrorMessage
                    };
                case PopupAlertType.SignInError:
                    return new AlertTexts
                    {
                        Caption = LocalizedResources.UserInteractionService_SignInErrorCaption,
                        Message = LocalizedResources.UserInteractionService_SignInErrorMessage
                    };
                case PopupAlertType.ChangeSiteUrl:
                    return new AlertTexts
                    {
                        Caption = LocalizedResources.UserInteractionService_ChangeSiteUrlCaption,
                        Message = LocalizedResources.UserInteractionService_ChangeSiteUrlMessage
                    };
                case PopupAlertType.ChangeSiteUrlAndSignOut:
                    return new AlertTexts
                    {
                        Caption = LocalizedResources.UserInteractionService_ChangeSiteUrlAndSignOutCaption,
                        Message = LocalizedResources.UserInteractionService_ChangeSiteUrlAndSignOutMessage
                    };
                // The reset flow shows this type when the app settings could not be reset.
                case PopupAlertType.ErrorResettingApp:
                    return new AlertTexts
                    {
                        Caption = LocalizedResources.UserInteractionService_ErrorResettingAppCaption,
                        Message = LocalizedResources.UserInteractionService_ErrorResettingAppMessage
                    };
                case PopupAlertType.PrivacyNoticeConfirmation:
                    return new AlertTexts
                    {
                        Caption = LocalizedResources.UserInteractionService_PrivacyNoticeConfirmationCaption,
                        Message = LocalizedResources.UserInteractionService_PrivacyNoticeConfirmationMessage
                    };
                case PopupAlertType.PrivacyNoticeNotAccepted:
                    return new AlertTexts
                    {
                        Caption = LocalizedResources.UserInteractionService_PrivacyNoticeNotAcceptedCaption,
                        Message = LocalizedResources.UserInteractionService_PrivacyNoticeNotAcceptedMessage
                    };
                case PopupAlertType.PasswordRecoverySuccess:
                    return new AlertTexts
                    {
                        Caption = LocalizedResources.UserInteractionService_PasswordRecoverySuccessCaption,
                        Message = LocalizedResources.UserInteractionService_PasswordRecoverySuccessMessage
                    };
                case PopupAlertType.PasswordRecoveryError:
                    return new AlertTexts
                    {
                        Caption = LocalizedResources.UserInteractionService_PasswordRecoveryErrorCaption,
                        Message = LocalizedResources.UserInteractionService_PasswordRecoveryErrorMessage
                    };
                case PopupAlertType.SetNewPassword:
                    return new AlertTexts
                    {
                        Caption = LocalizedResources.UserInteractionService_SetNewPasswordCaption,
                        Message = LocalizedResources.UserInteractionService_SetNewPasswordMessage
                    };
                case PopupAlertType.PasswordChangeSuccess:
                    return new AlertTexts
                    {
                        Caption = LocalizedResources.UserInteractionService_PasswordChangeSuccessCaption,
                        Message = LocalizedResources.UserInteractionService_PasswordChangeSuccessMessage
                    };
                case PopupAlertType.PasswordChangeError:
                    return new AlertTexts
                    {
                        Caption = LocalizedResources.UserInteractionService_PasswordChangeErrorCaption,
                        Message = LocalizedResources.UserInteractionService_PasswordChangeErrorMessage
                    };
                case PopupAlertType.PasswordSetSuccess:
                    return new AlertTexts
                    {
                        Caption = LocalizedResources.UserInteractionService_PasswordSetSuccessCaption,
                        Message = LocalizedResources.UserInteractionService_PasswordSetSuccessMessage
                    };
                case PopupAlertType.PasswordSetError:
                    return new AlertTexts
                    {
                        Caption = LocalizedResources.UserInteractionService_PasswordSetErrorCaption,
                        Message = LocalizedResources.UserInteractionService_PasswordSetErrorMessage
                    };
                case PopupAlertType.DataLoadingError:
                    return new AlertTexts
                    {
                        Caption = LocalizedResources.UserInteractionService_DataLoadingErrorCaption,
                        Message = LocalizedResources.UserInteractionService_DataLoadingErrorMessage
                    };
                case PopupAlertType.ClearData:
                    return new AlertTexts
                    {
                        Caption = LocalizedResources.UserInteractionService_ClearDataCaption,
                        Message = LocalizedResources.UserInteractionService_ClearDataMessage
                    };
                // The reset flow shows this type when data clearing fails, just before it locks
                // the app.
                case PopupAlertType.DataClearingError:
                    return new AlertTexts
                    {
                        Caption = LocalizedResources.UserInteractionService_DataClearingErrorCaption,
                        Message = LocalizedResources.UserInteractionService_DataClearingErrorMessage
                    };
                case PopupAlertType.CopyToClipboardError:
                    return new AlertTexts
                    {
                        Caption = LocalizedResources.UserInteractionService_CopyToClipboardErrorCaption,
                        Message = LocalizedResources.UserInteractionService_CopyToClipboardErrorMessage
                    };
                case PopupAlertType.DialNumberError:
                    return new AlertTexts
                    {
                        Caption = LocalizedResources.UserInteractionService_DialNumberErrorCaption,
                        Message = LocalizedResources.UserInteractionService_DialNumberErrorMessage
                    };
                case PopupAlertType.ComposeSmsError:
                    return new AlertTexts
                    {
                        Caption = LocalizedResources.UserInteractionService_ComposeSmsErrorCaption,
                        Message = LocalizedResources.UserInteractionService_ComposeSmsErrorMessage
                    };
                case PopupAlertType.ComposeEmailError:
                    return new AlertTexts
                    {
                        Caption = LocalizedResources.UserInteractionService_ComposeEmailErrorCaption,
                        Message = LocalizedResources.UserInteractionService_ComposeEmailErrorMessage
                    };
                case PopupAlertType.OpenWebAddressError:
                    return new AlertTexts
                    {
                        Caption = LocalizedResources.UserInteractionService_OpenWebAddressErrorCaption,
                        Message = LocalizedResources.UserInteractionService_OpenWebAddressErrorMessage
                    };
                case PopupAlertType.OpenFileError:
                    return new AlertTexts
                    {
                        Caption = LocalizedResources.UserInteractionService_OpenFileErrorCaption,
                        Message = LocalizedResources.UserInteractionService_OpenFileErrorMessage
                    };
                case PopupAlertType.UserInvalid:
                    return new AlertTexts
                    {
                        Caption = LocalizedResources.UserInteractionService_UserInvalidCaption,
                        Message = LocalizedResources.UserInteractionService_UserInvalidMessage
                    };
                case PopupAlertType.UserCredentialsRequired:
                    return new AlertTexts
                    {
                        Caption = LocalizedResources.UserInteractionService_UserCredentialsRequiredCaption,
                        Message = LocalizedResources.UserInteractionService_UserCredentialsRequiredMessage
                    };
                case PopupAlertType.OnlineSignInRequired:
                    return new AlertTexts
                    {
                        Caption = LocalizedResources.UserInteractionService_OnlineSignInRequiredCaption,
                        Message = LocalizedResources.UserInteractionService_OnlineSignInRequiredMessage
                    };
                case PopupAlertType.DataChanged:
                    return new AlertTexts
                    {
                        Caption = LocalizedResources.UserInteractionService_DataChangedCaption,
                        Message = LocalizedResources.UserInteractionService_DataChangedMessage
                    };
                case PopupAlertType.DisablePushNotifications:
                    return new AlertTexts
                    {
                        Caption = LocalizedResources.UserInteractionService_DisablePushNotificationsCaption,
                        Message = LocalizedResources.UserInteractionService_DisablePushNotificationsMessage
                    };
                case PopupAlertType.NoRecipientsSelected:
                    return new AlertTexts
                    {
                        Caption = LocalizedResources.UserInteractionService_NoRecipientsSelectedCaption,
                        Message = LocalizedResources.UserInteractionService_NoRecipientsSelectedMessage
                    };
                // This alert type reads the PushNotificationSuccess resource pair rather than a
                // pair named after the type.
                case PopupAlertType.NotificationSuccess:
                    return new AlertTexts
                    {
                        Caption = LocalizedResources.UserInteractionService_PushNotificationSuccessCaption,
                        Message = LocalizedResources.UserInteractionService_PushNotificationSuccessMessage
                    };
                case PopupAlertType.NotificationFailure:
                    return new AlertTexts
                    {
                        Caption = LocalizedResources.UserInteractionService_NotificationFailureCaption,
                        Message = LocalizedResources.UserInteractionService_NotificationFailureMessage
                    };
                case PopupAlertType.PushNotificationError:
                    return new AlertTexts
                    {
                        Caption = LocalizedResources.UserInteractionService_PushNotificationErrorCaption,
                        Message = LocalizedResources.UserInteractionService_PushNotificationErrorMessage
                    };
                case PopupAlertType.MdmRequired:
                    return new AlertTexts
                    {
                        Caption = LocalizedResources.UserInteractionService_MdmRequiredCaption,
                        Message = LocalizedResources.UserInteractionService_MdmRequiredMessage
                    };
                case PopupAlertType.NotConnected:
                    return new AlertTexts
                    {
                        Caption = LocalizedResources.UserInteractionService_NotConnectedCaption,
                        Message = LocalizedResources.UserInteractionService_NotConnectedMessage
                    };
                case PopupAlertType.SignOut:
                    return new AlertTexts
                    {
                        Caption = LocalizedResources.UserInteractionService_SignOutCaption,
                        Message = LocalizedResources.UserInteractionService_SignOutMessage
                    };
                // Returning null instead of throwing lets an unmapped type still produce a popup.
                // The caption is null, and the message is the caller's text or null.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Gets the popup menu item that corresponds to the specified action.
        /// </summary>
        /// <param name="popupMenuAction">The popup menu action.</param>
        /// <returns></returns>
        private PopupMenuItem GetPopupMenuItem(PopupMenuAction popupMenuAction)
        {
            // Each case sets Action to the value it matched and differs only in its label. That
            // lets the menu service hand back the chosen action directly.
            switch (popupMenuAction)
            {
                case PopupMenuAction.View:
                    return new PopupMenuItem
                    {
                        Label = LocalizedResources.UserInteractionService_ViewMenuItemLabel,
                        Action = PopupMenuAction.View
                    };
                case PopupMenuAction.CopyToClipboard:
                    return new PopupMenuItem
                    {
                        Label = LocalizedResources.UserInteractionService_CopyToClipboardMenuItemLabel,
                        Action = PopupMenuAction.CopyToClipboard
                    };
                case PopupMenuAction.DialNumber:
                    return new PopupMenuItem
                    {
                        Label = LocalizedResources.UserInteractionService_DialNumberMenuItemLabel,
                        Action = PopupMenuAction.DialNumber
                    };
                case PopupMenuAction.ComposeSms:
                    return new PopupMenuItem
                    {
                        Label = LocalizedResources.UserInteractionService_ComposeSmsMenuItemLabel,
                        Action = PopupMenuAction.ComposeSms
                    };
                case PopupMenuAction.ComposeEmail:
                    return new PopupMenuItem
                    {
                        Label = LocalizedResources.UserInteractionService_ComposeEmailMenuItemLabel,
                        Action = PopupMenuAction.ComposeEmail
                    };
                case PopupMenuAction.OpenWebAddress:
                    return new PopupMenuItem
                    {
                        Label = LocalizedResources.UserInteractionService_OpenWebAddressMenuItemLabel,
                        Action = PopupMenuAction.OpenWebAddress
                    };
                default:
                    // Throwing here means an unmapped action fails while the menu is being built,
                    // instead of a null item reaching the menu service.
                    throw new ArgumentOutOfRangeException(nameof(popupMenuAction), popupMenuAction,
                        "The specified value is not supported");
            }
        }

        /// <summary>
        /// Defines the popup alert messages.
        /// </summary>
        private class AlertTexts
        {
            /// <summary>
            /// A plain caption and message pair. Either may be read through a null reference via
            /// the callers' null-conditional access when GetTexts finds no case.
            /// </summary>
            internal string Caption { get; set; }
            internal string Message { get; set; }
        }

        #endregion 
    }
}
