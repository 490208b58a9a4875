// Stand-in of the Google GData library's OAuth2 part: the authorisation URL and the token endpoint's grants.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace Google.GData.Client
{
    public class OAuth2Parameters
    {
        public string AuthUri { get; set; }
        public string TokenUri { get; set; }
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string RedirectUri { get; set; }
        public string Scope { get; set; }
        public string AccessCode { get; set; }
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
        public DateTime TokenExpiry { get; set; }
        public string TokenType { get; set; }
    }

    /// <summary>
    /// A refused grant throws the WebException of the endpoint's answer (400 for a wrong code or refresh token).
    /// </summary>
    public static class OAuthUtil
    {
        public static string CreateOAuth2AuthorizationUrl(OAuth2Parameters parameters)
        {
            return parameters.AuthUri + "?client_id=" + Uri.EscapeDataString(parameters.ClientId) + "&redirect_uri=" +
                Uri.EscapeDataString(parameters.RedirectUri) + "&response_type=code&scope=" + Uri.EscapeDataString(parameters.Scope);
        }

        /// <summary>
        /// Trades AccessCode for the access and refresh tokens.
        /// </summary>
        public static void GetAccessToken(OAuth2Parameters parameters)
        {
            RequestToken(parameters, new NameValueCollection
            {
                { "grant_type", "authorization_code" }, { "code", parameters.AccessCode }, { "redirect_uri", parameters.RedirectUri }
            });
        }

        public static void RefreshAccessToken(OAuth2Parameters parameters)
        {
            RequestToken(parameters, new NameValueCollection { { "grant_type", "refresh_token" }, { "refresh_token", parameters.RefreshToken } });
        }

        /// <summary>
        /// The refresh token stays as it was when the answer brings none.
        /// </summary>
        private static void RequestToken(OAuth2Parameters parameters, NameValueCollection form)
        {
            form.Add("client_id", parameters.ClientId);
            form.Add("client_secret", parameters.ClientSecret);
            TokenAnswer answer;
            using (var client = new WebClient())
            {
                var json = new MemoryStream(client.UploadValues(parameters.TokenUri, form));
                answer = (TokenAnswer)new DataContractJsonSerializer(typeof(TokenAnswer)).ReadObject(json);
            }
            parameters.AccessToken = answer.AccessToken;
            parameters.TokenType = answer.TokenType;
            parameters.TokenExpiry = DateTime.Now.AddSeconds(answer.ExpiresIn);
            parameters.RefreshToken = answer.RefreshToken ?? parameters.RefreshToken;
        }

        [DataContract]
        internal sealed class TokenAnswer
        {
            [DataMember(Name = "access_token")] public string AccessToken { get; set; }
            [DataMember(Name = "expires_in")] public int ExpiresIn { get; set; }
            [DataMember(Name = "refresh_token")] public string RefreshToken { get; set; }
            [DataMember(Name = "token_type")] public string TokenType { get; set; }
        }
    }
}
