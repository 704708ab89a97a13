using System;
using System.Net;
using MiraTix.Util;
using TelraRen;

namespace MiraTix
{
    /// <summary>
    /// Client of the Qualemex web service. The credentials given to Authenticate go with every
    /// later request. An HTTP error comes back as the status of the same number; no answer at all
    /// as Offline.
    /// </summary>
    public class QualemexApiServer
    {
        public const int ApiVersion = 2;

        private WebRequestWrapper requests;

        public QualemexApiServer(string host, string apiKey, int apiVersion)
        {
            requests = new WebRequestWrapper(host, apiKey, apiVersion);
        }

        /// <summary>
        /// Read from the common settings file each time, so a changed file takes effect.
        /// </summary>
        public static string ApiHost
        {
            get { return Preferences.GetCommonProperties()["ApiHost"]; }
        }

        public static string ApiKey
        {
            get { return Preferences.GetCommonProperties()["ApiKey"]; }
        }

        public static bool IsOnline()
        {
            return WinApiManager.IsConnectedToInternet();
        }

        public void SetLanguage(string code)
        {
            requests.SetAcceptLanguageCode(code);
        }

        public McResponse<McUser> Authenticate(string userNameOrEmail, string password)
        {
            // The credentials are stored before the request. They stay set even when the check
            // fails, and every later call uses them.
            requests.SetCredantials(userNameOrEmail, password);
            return Send(() => requests.ProcessGetRequest(requests.FormGetUserUrl(WebRequestWrapper.CurrentUserAccessId)),
                        response => new XmlParser().parseXmlToUser(response.GetResponseStream()));
        }

        public McResponse<McSet[]> GetSets(string userId)
        {
            return Send(() => requests.ProcessGetRequest(requests.FormGetSetsUrl(userId)),
                        response => new XmlParser().parseXmlToSets(response.GetResponseStream()));
        }

        public McResponse<McItemPermission[]> GetPermissionsAvailable(string userId)
        {
            return Send(() => requests.ProcessGetRequest(requests.FormGetItemPermissionsUrl(userId)),
                        response => new XmlParser().parseXmlToPermissionsList(response.GetResponseStream()));
        }

        public McResponse<string> CreateItem(string userId, string setId, McItemData itemData, McItemPermission permission)
        {
            return CreateItem(userId, setId, itemData, permission, null);
        }

        /// <summary>
        /// ResultObject is the new item's id.
        /// </summary>
        public McResponse<string> CreateItem(string userId, string setId, McItemData itemData, McItemPermission permission, string[] attachmentUrls)
        {
            // itemData, its Body and permission must not be null. Building the XML throws
            // otherwise, and that happens outside Send's catch.
            string itemXml = new XmlParser().parseItemDataToXmlString(itemData, permission, attachmentUrls);
            return Send(() => requests.ProcessPostRequest(requests.FormGetItemsUrl(userId, setId), itemXml),
                        response => new XmlParser().parseXmlStatusToItemId(response.GetResponseStream()));
        }

        /// <summary>
        /// Uploads the file where the user's attachments form says, with the form's fields.
        /// ResultObject is the stored file's address, which the upload's answer gives as its Location.
        /// </summary>
        public McResponse<string> UploadFile(string userId, string filePath)
        {
            McResponse<McAttachmentsForm> form = Send(() => requests.ProcessGetRequest(requests.FormGetAttachmentsFormUrl(userId)),
                                                      response => new XmlParser().parseXmlToAttachmentsForm(response.GetResponseStream()));
            // When the form could not be fetched, its status and message are passed on and no
            // upload is tried.
            if (form.ResultObject == null)
                return new McResponse<string>(form.StatusCode, null, form.Message);

            // The file is read inside this request, so an unreadable file throws straight out of
            // Send, which catches only WebException.
            return Send(() => requests.UploadAttachment(form.ResultObject.Action, form.ResultObject.Parameters, filePath),
                        response => response.Headers[HttpResponseHeader.Location]);
        }

        /// <summary>
        /// ResultObject is the server's message.
        /// </summary>
        public McResponse<string> ReportException(string os, string osVersion, string componentsVersion, Exception exception)
        {
            // Convert.ToString gives the exception's type, message and stack trace, or an empty
            // string for null.
            return Send(() => requests.ProcessReportError(Convert.ToString(exception), os, osVersion, componentsVersion),
                        response => new XmlParser().parseXmlReportErrorStatus(response.GetResponseStream()));
        }

        /// <summary>
        /// Reads the answer while the response is still open, and disposes it afterwards. Only
        /// WebException is caught, so anything else thrown by request or read, such as a parse
        /// error, reaches the caller.
        /// </summary>
        private static McResponse<T> Send<T>(Func<WebResponse> request, Func<HttpWebResponse, T> read)
        {
            try
            {
                using (HttpWebResponse response = (HttpWebResponse)request())
                {
                    // The HTTP number is cast straight to the enum, so a code without a named
                    // member still comes through as its number.
                    return new McResponse<T>((McResponseStatusCode)(int)response.StatusCode, read(response), response.StatusDescription);
                }
            }
            catch (WebException ex)
            {
                HttpWebResponse response = ex.Response as HttpWebResponse;
                // A WebException without an HTTP response means no answer arrived at all, e.g. a
                // name lookup failure or a timeout.
                if (response == null)
                {
                    Logger.Log("No answer from the web service: " + ex.Message, LogLevel.WARNING);
                    return new McResponse<T>(McResponseStatusCode.Offline, default(T), ex.Message);
                }
                using (response)
                {
                    // The error body is read as a status message. When that read fails, Message is
                    // the parser's fixed text.
                    return new McResponse<T>((McResponseStatusCode)(int)response.StatusCode, default(T),
                                             new XmlParser().parseXmlReportErrorStatus(response.GetResponseStream()));
                }
            }
        }
    }
}
