/*
 *  API Abstraction for QUALEMEX web service
 *
 */

using System.Xml;
using System.Security.Cryptography;

using System.Xml.Serialization; // for serialization return values

using MiraTix.Util;

namespace MiraTix
{
    /// <summary>
    /// Qualemex API
    /// </summary>



    #region Contracts

    public enum McResponseStatusCode
    {
        /*
        Status-Code    =
              "1201" ; Success Uploaded

              "1301" ; Success Redirected to another URI

              "1401" ; Failed Qualemex application not running


              "200" ; OK
              "201" ; Created [Redirect]
              "304" ; Not Modified - response body not included.

              "401" ; Unauthorized (Request requires authentication - user credentials required)
              "402" ; Payment Required
              "403" ; Forbidden (Access is denied, password and username are required)
              "404" ; Not Found (resource does not exist)
              "430" ; Invalid API Key
              "431" ; API key not supplied

              "507" ; User quota limits exceeded
              "509" ; API key quota limits exceeded

              "500" ; Internal Error
              "503" ; Service Unavailable
        */
        U_Sussess = 1201,

        /// <summary>
        /// Codes above 1000 are client-side statuses, not HTTP codes.
        /// </summary>
        U_Redirect = 1301,

        U_Error = 1401,

        /// <summary>
        /// Offline is not among the codes listed in the comment above.
        /// </summary>
        Offline = 1402,

        /// <summary>
        /// Values 200 to 509 equal the HTTP status numbers, so an HTTP status can be cast to this
        /// enum directly.
        /// </summary>
        Success = 200,

        Created = 201,

        Resp_Not_Included = 304,

        No_Auth_Information = 401,

        Payment_Required = 402,

        Permission_Denied = 403,

        Not_Exist = 404,

        API_Key_Invalid = 430,

        Internal_Error = 500,

        API_Not_Available = 503,

        User_Quota_Limit = 507,

        API_Key_Quota_Limit = 509,
    }
    #endregion
}
