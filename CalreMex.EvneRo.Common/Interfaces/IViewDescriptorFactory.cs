/*
 * Produces an IViewDescriptor for each screen named by its methods, so navigation callers pick a
 * screen by method instead of assembling view types and arguments. Screens that need input take a
 * typed view-args object, and the rest take nothing.
 */
namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface IViewDescriptorFactory
    {
        IViewDescriptor GetAboutViewDescriptor();

        IViewDescriptor GetAppLockoutViewDescriptor();

        IViewDescriptor GetAppResetViewDescriptor();

        IViewDescriptor GetDataFieldViewDescriptor(DataFieldViewArgs viewArgs);

        /// <summary>
        /// The form and list views share DataItemViewArgs, so the same arguments can open either
        /// layout.
        /// </summary>
        IViewDescriptor GetDataItemFormViewDescriptor(DataItemViewArgs viewArgs);

        IViewDescriptor GetDataItemListViewDescriptor(DataItemViewArgs viewArgs);

        /// <summary>
        /// Unlike its neighbours, this takes the data item and its path directly rather than a
        /// view-args object.
        /// </summary>
        IViewDescriptor GetDataItemViewDescriptor(IDataItem dataItem, Entities.DataItemPath dataItemPath);

        IViewDescriptor GetDefaultViewDescriptor();

        IViewDescriptor GetExternalSignInViewDescriptor();

        IViewDescriptor GetHomeViewDescriptor();

        IViewDescriptor GetHtmlDocumentViewDescriptor(HtmlDocumentViewArgs viewArgs);

        IViewDescriptor GetMdmConnectViewDescriptor();

        IViewDescriptor GetMessageFolderViewDescriptor(MessageFolderViewArgs viewArgs);

        IViewDescriptor GetMessageViewDescriptor(MessageViewArgs viewArgs);

        IViewDescriptor GetNotifyViewDescriptor(NotifyViewArgs viewArgs);

        IViewDescriptor GetPasswordChangeViewDescriptor();

        IViewDescriptor GetPasswordRecoveryViewDescriptor();

        IViewDescriptor GetPasswordSetViewDescriptor(PasswordSetViewArgs viewArgs);

        IViewDescriptor GetSelectContactsViewDescriptor(SelectContactsViewArgs viewArgs);

        IViewDescriptor GetSettingsViewDescriptor();

        IViewDescriptor GetSignInViewDescriptor();

        IViewDescriptor GetSiteUrlViewDescriptor();

        IViewDescriptor GetSupportViewDescriptor();
    }
}
