using System;
using System.IO;
using System.Net;
using System.Collections.Generic;

namespace MiraTix.Util
{
    class WebRequestWrapper
    {
        const string CURRENT_USER_ACCESS_ID = "me";

        const string setsPathPart = "sets";
        const string itemsPathPart = "items";
        const string usersPathPart = "users";
        const string permissionsPathPart = "permissions";

        const string formatParameter = ".xml";

        string hostPath;
        string apiVersionPath;
        string apiKey;

        NetworkCredential credantials = null;

        public static string CurrentUserAccessId
        {
            get { return CURRENT_USER_ACCESS_ID; }
        }

        string acceptLanguage = "en";
        string binaryPoolUrl = "...";

        public WebRequestWrapper(string host, string apiKey, int apiVersion)
        {
            string httpPrefix = (host.StartsWith("http://") || host.StartsWith("https://")) ? "" : "http://";
            string pathSlash = host.EndsWith("/") ? "" : "/";
            hostPath = httpPrefix + host + pathSlash;

            this.apiKey = apiKey;
            // With apiVersion 2 this gives "v2/", appended right after the host path.
            apiVersionPath = String.Format("v{0}/", apiVersion); 
        }

        public void SetCredantials(string name, string password) 
        {
            credantials = new NetworkCredential(name, password);
        }

        public string FormGetUserUrl(string userId)
        {
            // userId goes into the path unescaped; CurrentUserAccessId ("me") can stand in for the
            // caller's own id.
            string url = hostPath + apiVersionPath + usersPathPart + "/" + userId + formatParameter;
            return AppendParameter(url, "apikey", apiKey);
        }

        public string FormGetSetsUrl(string userId)
        {
            string url = hostPath + apiVersionPath + usersPathPart + "/" + userId + "/" + setsPathPart + ".xml";
            return AppendParameter(url, "apikey", apiKey);
        }

        public string FormGetItemsUrl(string userId, string setId)
        {
            string url = hostPath + apiVersionPath + usersPathPart + "/" + userId + "/" + setsPathPart + "/" + setId + "/" + itemsPathPart + ".xml";
            return AppendParameter(url, "apikey", apiKey);
        }

        public string FormGetItemPermissionsUrl(string userId)
        {
            string url = hostPath + apiVersionPath + usersPathPart + "/" + userId + "/" + permissionsPathPart + ".xml";
            return AppendParameter(url, "apikey", apiKey);
        }

        public string FormGetItemUrl(string userId, string itemId)
        {
            string url = hostPath + apiVersionPath + usersPathPart + "/" + userId + "/" + itemsPathPart + "/" + itemId + formatParameter;
            return AppendParameter(url, "apikey", apiKey);
        }

        public string FormReportErrorUrl()
        {
            string url = hostPath + apiVersionPath + "report/error";
            return AppendParameter(url, "apikey", apiKey);
        }

        public string FormGetAttachmentsFormUrl(string userId)
        {
            string url = hostPath + apiVersionPath + usersPathPart + "/" + userId + "/attachments/form.xml";
            return AppendParameter(url, "apikey", apiKey);
        }

        // append GET parameter to given url
        private string AppendParameter(string url, string key, string value)
        {
            // Uses "&" if the url already has a query, otherwise starts one with "?". The value is
            // not URL-encoded.
            if (url.Contains("?"))
            {
                url += "&";
            }
            else
            {
                url += "?";
            }

            return url + key + "=" + value;
        }

        private string getApiKeyParameterString()
        {
            return "apikey=" + apiKey;
        }

        private void validateState()
        {
        }

        public void SetAcceptLanguageCode(string code)
        {
            acceptLanguage = code;
        }

        public WebResponse ProcessGetRequest(string url)
        {
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);

            // Credentials stay null until SetCredantials is called, in which case requests go
            // unauthenticated.
            webRequest.Credentials = credantials;
            webRequest.Method = "GET";
            webRequest.Headers["Accept-Language"] = acceptLanguage;

            return webRequest.GetResponse();
        }

        public WebResponse ProcessReportError(string message, string os, string version, string componentsVersion)
        {
            validateState();

            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(FormReportErrorUrl());
            // Disabling Expect: 100-continue sends the body at once instead of waiting for an
            // interim reply; this setting applies to the whole ServicePoint for that host.
            webRequest.ServicePoint.Expect100Continue = false;

            webRequest.Credentials = credantials;
            webRequest.Headers["Accept-Language"] = acceptLanguage;

            webRequest.Method = "POST";
            webRequest.ContentType = "application/x-www-form-urlencoded";


            // Values are URL-encoded, so "&", "=", "+" or "%" inside them stay in their fields.
            string postData = String.Format("message={0}&os={1}&version={2}&components_version={3}", Uri.EscapeDataString(message),
                                            Uri.EscapeDataString(os), Uri.EscapeDataString(version), Uri.EscapeDataString(componentsVersion));
            // ContentLength counts characters; it matches the ASCII byte count only because every
            // character encodes to one byte.
            webRequest.ContentLength = postData.Length;

            StreamWriter requestWriter = new StreamWriter(webRequest.GetRequestStream(), System.Text.Encoding.ASCII);
            requestWriter.Write(postData);
            // The writer must be closed before GetResponse so the full declared length has been
            // sent.
            requestWriter.Close();

            return webRequest.GetResponse();
        }

        public WebResponse ProcessPostRequest(string url, string xmlString)
        {
            validateState();

            // Create a request using a URL
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
            webRequest.ServicePoint.Expect100Continue = false;

            webRequest.Credentials = credantials;
            webRequest.Headers["Accept-Language"] = acceptLanguage;

            // Length comes from the UTF-8 bytes, not the string, so non-ASCII text still matches
            // ContentLength.
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(xmlString);

            webRequest.Method = "POST";
            webRequest.ContentLength = bytes.Length;
            webRequest.ContentType = "application/xml";
            webRequest.Accept = "application/xml";

            Stream os = webRequest.GetRequestStream();
            os.Write(bytes, 0, bytes.Length);	//The POST request is sent to the server at this point.
            os.Close();

            return webRequest.GetResponse();
        }

        //
        // return content of the file as byte array
        //
        private byte[] readLocalFile(string fileName)
        {
            using (FileStream fs = File.OpenRead(fileName))
            {
                byte[] bytes = new byte[fs.Length];
                // A single Read is assumed to fill the buffer; files over int.MaxValue bytes
                // cannot fit the array.
                fs.Read(bytes, 0, (int)fs.Length);
                return bytes;
            }
        }
        //
        // Use the win32 registry to determine the files contentType.
        //
        private string GetContentType(string fileName)
        {
            // Fallback when the registry has no entry for the extension or the entry lacks a
            // Content Type value.
            string contentType = "application/octet-stream";
            string ext = Path.GetExtension(fileName).ToLower();
            // Reads HKEY_CLASSES_ROOT, so the result depends on the Windows machine's file
            // associations.
            using (Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(ext))
                if (registryKey != null && registryKey.GetValue("Content Type") != null)
                    contentType = registryKey.GetValue("Content Type").ToString();

            return contentType;
        }

        //
        // path - the url to post to.
        // parameters - list of form parameter and values
        // filePath - client pathname including path and filename of file to upload.
        // Returns: The HttpWebResponse which can be examine for success or failure of the upload.
        //
        public WebResponse UploadAttachment(string url, Dictionary<string, string> parameters, string filePath)
        {
            string boundary = "---------------------------";

            // Add part of boundary to make it less likely to occur in the body

            boundary = boundary + DateTime.Now.Ticks.ToString("x");

            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
            byte[] image = readLocalFile(filePath);

            req.Method = "POST";

            // Note the content type includes the boundary string
            req.ContentType = @"multipart/form-data; boundary=" + boundary;
            req.Credentials = credantials;

            //
            // The first boundary bytes will be put at the head of the post body.
            // Notice the starting -- that is part of the spec.
            //
            string formData = "--" + boundary + "\r\n";
            foreach (string formKey in parameters.Keys)
            {
                // Every part ends with a new boundary line, so the file part below can follow
                // directly.
                formData += "content-disposition: form-data; name=\"" + formKey + "\"" + "\r\n\r\n" + parameters[formKey] +
                    "\r\n--" + boundary + "\r\n";
            }

            // Keeps only the text after the last backslash; a path using forward slashes is sent
            // whole.
            string filename = filePath.Substring(filePath.LastIndexOf("\\") + 1).Replace("\\", "");

            formData += "content-disposition: form-data; name=\"File\"; filename=\"" + filename + "\"\r\nContent-Type: " + GetContentType(filename) + "\r\n\r\n";

            // Convert form data to bytes
            byte[] formBytes = System.Text.Encoding.UTF8.GetBytes(formData);

            // Create buffer for final steram 
            byte[] boundaryBytes = System.Text.Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");
            // Body size is known exactly: header bytes + file bytes + closing boundary, and
            // ContentLength is set from it.
            byte[] chunkData = new byte[formBytes.Length + image.Length + boundaryBytes.Length];

            // Assemble all data to chunk
            MemoryStream chunk = new MemoryStream(chunkData);
            chunk.Write(formBytes, 0, formBytes.Length);
            chunk.Write(image, 0, image.Length);
            chunk.Write(boundaryBytes, 0, boundaryBytes.Length);
            // Closing the MemoryStream leaves chunkData intact, since it wraps the array.
            chunk.Close();

            req.ContentLength = chunkData.Length;
            // Write the form and file to the request stream
            Stream requestStream = req.GetRequestStream();
            requestStream.Write(chunkData, 0, chunkData.Length);
            requestStream.Close();

            WebResponse response;

            try
            {
                response = req.GetResponse();
            }
            catch (WebException exception)
            {
                // catch here and continue execution stack up to for processing not only 'web' exceptions
                // and give end-user error string
                throw exception;
            }
            // Return the web response (it will need to be enclosed in a try/catch)
            return response;
        }
    }
}
