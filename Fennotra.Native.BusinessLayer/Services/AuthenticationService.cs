/*
 * Logs users in and looks up an account's server settings over HTTP. AuthenticateAsync posts the
 * user's JSON to the account's root URL. SetUserId then uses the returned session id to fetch the
 * numeric user id and writes it into the same result object. RetrieveRootUrlAsync posts the
 * account code to a fixed web server endpoint. Each of the three methods builds its own
 * JDHttpClient with fixed default headers, and both public methods return a failed result instead
 * of throwing.
 */
using Fennotra.Hybrid.WebHandlers;
using Fennotra.Hybrid.WebHandlers.interfaces;
using Fennotra.Native.BusinessLayer.Interfaces;
using Fennotra.Native.BusinessLayer.Models;
using Fennotra.Native.Common.Constants;
using Fennotra.Native.Common.Interfaces;
using Fennotra.Native.Services;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Fennotra.Native.BusinessLayer.Services
{
    public class AuthenticationService : IAuthenticationService
    {
        private readonly ISerializationUtilities _serializationUtilities;

        private readonly string AccessToken = "YOUR_ACCESS_TOKEN";
        /// <summary>
        /// Read once per instance, when the field initializer runs. It is joined to
        /// FennotraServerEndpoint with no separator added.
        /// </summary>
        private readonly string FennotraWebServerUrl = AppSettings.FennotraWebServerUrl;
        private readonly string FennotraServerEndpoint = "api/GetFennotraServerEndpoint";
        /// <summary>
        /// Both base paths start with a slash and are appended to the root URL as is. For root R,
        /// the login URL becomes R/DMS/Authentication/.
        /// </summary>
        private readonly string AuthenticationBaseUrl = "/DMS/Authentication/";
        private readonly string GetAuthUserForSessionUrl = "/DMS/User/AuthUserForSession/";
        /// <summary>
        /// Prefix for the custom headers; for example, AuthRequest is sent as X-JD-AuthRequest.
        /// </summary>
        private readonly string CustomHeaderPrefix = "X-JD-";

        public AuthenticationService(
            ISerializationUtilities serializationUtilities)
        {
            _serializationUtilities = serializationUtilities;
        }

        /// <summary>
        /// A failure while building the request, posting it or reading the reply comes back as
        /// IsAuthenticated false with the exception message. A failure in the later user id lookup
        /// never reaches this catch, because SetUserId handles its own errors.
        /// </summary>
        public async Task<UserInformationBase> AuthenticateAsync(User user)
        {
            try
            {
                var authenticateUrl = user.RootUrl + AuthenticationBaseUrl;
                // The request body carries the user's JSON; the AuthRequest header carries the same
                // JSON without the password, since headers are commonly logged on the way.
                var userAsJson = _serializationUtilities.SerializeObject(user);
                var userWithoutPasswordAsJson = _serializationUtilities.SerializeObject(new User { Username = user.Username, AccountCode = user.AccountCode, RootUrl = user.RootUrl, SessionId = user.SessionId, Id = user.Id });
                // SetUserId sends the same Application and Version headers; only this login
                // request carries AuthRequest.
                var jdHttpClient = new JDHttpClient(
                    new HttpClientWrapper(new HttpClient())
                    {
                        DefaultRequestHeaders = {
                            {CustomHeaderPrefix + "AuthRequest", userWithoutPasswordAsJson},
                            {CustomHeaderPrefix + "Application", "FENNOTRA"},
                            {CustomHeaderPrefix + "Version", "0"}
                        }
                    },
                    _serializationUtilities);

                var userInformation = await jdHttpClient.PostAsync<UserInformationBase>(authenticateUrl, userAsJson);
                // This must run after the post, because the lookup needs the session id from the
                // login reply. It changes userInformation in place and returns nothing.
                await SetUserId(user.RootUrl, userInformation);

                return userInformation;
            }
            catch (Exception exception)
            {
                return new UserInformationBase
                {
                    IsAuthenticated = false,
                    Message = exception.Message
                };
            }
        }

        /// <summary>
        /// Fills userInformation.Id from a GET authorized by the session. On any failure Id becomes
        /// 0, so the login result still comes back, just without a user id.
        /// </summary>
        private async Task SetUserId(string rootUrl, UserInformationBase userInformation)
        {
            try
            {
                // The session id is appended straight to the path. For root R and session abc, the
                // URL is R/DMS/User/AuthUserForSession/abc.
                var authUserForSessionUrl = rootUrl + GetAuthUserForSessionUrl + userInformation.SessionId;

                // Authorizes this request with the session id just received, sent as "Session "
                // followed by the id.
                var jdHttpClient = new JDHttpClient(
                    new HttpClientWrapper(new HttpClient())
                    {
                        DefaultRequestHeaders = {
                            { "Authorization", "Session " + userInformation.SessionId },
                            { CustomHeaderPrefix + "Application", "FENNOTRA"},
                            { CustomHeaderPrefix + "Version", "0" }
                        }
                    },
                    _serializationUtilities);

                var userInformationDTO = await jdHttpClient.GetAsync<UserInformationBase>(authUserForSessionUrl);
                // Only the id is taken from the looked-up user; Item1 holds the deserialized body.
                // The other fields of userInformation keep their login values.
                userInformation.Id = userInformationDTO.Item1.Id;
            }
            catch (Exception)
            {
                userInformation.Id = 0;
            }
        }

        /// <summary>
        /// Failures return IsValid false, JD 0 and the exception message, so callers can check
        /// IsValid instead of catching.
        /// </summary>
        public async Task<RetrieveRootUrlResponse> RetrieveRootUrlAsync(string accountCode)
        {
            try
            {
                // The token is sent both in this body and in the AccessToken header below.
                var retrieveRootUrlRequest = new RetrieveRootUrlRequest
                {
                    AccountCode = accountCode,
                    Token = AccessToken
                };

                var fennotraApiUrlEndPoint = FennotraWebServerUrl + FennotraServerEndpoint;
                var requestJson = _serializationUtilities.SerializeObject(retrieveRootUrlRequest);
                var jdHttpClient = new JDHttpClient(
                    new HttpClientWrapper(new HttpClient())
                    {
                        DefaultRequestHeaders = { {"AccessToken", AccessToken} }
                    },
                    _serializationUtilities);

                return await jdHttpClient.PostAsync<RetrieveRootUrlResponse>(fennotraApiUrlEndPoint, requestJson);
            }
            catch (Exception exception)
            {
                return new RetrieveRootUrlResponse
                {
                    IsValid = false,
                    JD = 0,
                    Message = exception.Message
                };
            }
        }
    }
}
