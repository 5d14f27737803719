using LandaTo.Core.Enums;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace LandaTo.Core.Helpers
{
    /// <summary>
    /// Synchronous HTTP wrapper: every call builds and disposes its own HttpClient and blocks on
    /// .Result.
    /// </summary>
    public class ServiceHelper
    {

        const bool IsDebugMode = false;
           
        /// <summary>
        /// A format string whose {0} receives the api path, e.g. "product/priceList"; the
        /// ServiceBaseUri app setting overrides the built-in default.
        /// </summary>
        public string ServiceBaseUri = System.Configuration.ConfigurationManager.AppSettings["ServiceBaseUri"] ?? "http://drawing-service.example/api/{0}";  

        // This object will be used as the HTTP header for the authentication 
        public AuthenticationHeaderValue AuthenticationHeaderValue { get; set; }
        public Dictionary<string, string> CustomHeaders { get; set; }

        /// <summary>
        /// A null or empty serviceBaseUri keeps the configured or default value.
        /// </summary>
        public ServiceHelper(string serviceBaseUri = null, AuthenticationHeaderValue authenticationHeaderValue = null, Dictionary<string, string> customHeaders = null)
        {
            if (!string.IsNullOrEmpty(serviceBaseUri))
            {
                ServiceBaseUri = serviceBaseUri;
            }
            AuthenticationHeaderValue = authenticationHeaderValue;
            CustomHeaders = customHeaders;
        }

        /// <summary>
        /// Make a request for a specific webservice uri
        /// </summary>
        /// <param name="url">resource uri</param>
        /// <returns>If the request is successful (with status code 200) returns string</returns>
        private string Get(string url)
        {
            var res = string.Empty;

            using (var httpClient = new HttpClient())
            {
                SetOptionalHeaders(httpClient);

                // GetStringAsync throws on a non-success status; blocking on .Result wraps that in
                // an AggregateException.
                res = httpClient.GetStringAsync(String.Format(ServiceBaseUri, url)).Result;
            }

            return res;
        }

        /// <summary>
        /// Make a request for a specific webservice uri with JSON format
        /// </summary>
        /// <param name="url">resource uri</param>
        /// <returns>The HttpResponseMessage of the request</returns>
        private HttpResponseMessage GetJson(string url)
        {
            // The BadRequest placeholder is never returned: it is replaced, or an exception
            // escapes first.
            var response = new HttpResponseMessage(HttpStatusCode.BadRequest);

            using (var httpClient = new HttpClient())
            {
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                SetOptionalHeaders(httpClient);

                response = httpClient.GetAsync(String.Format(ServiceBaseUri, url)).Result;
            }

            return response;
        }

        /// <summary>
        /// Make a request for a specific webservice uri with JSON format
        /// </summary>
        /// <typeparam name="T">The Type of the object that is retrieved from webservice</typeparam>
        /// <param name="url">resource uri</param>
        private T GetJson<T>(string url) where T : class
        {
            var response = GetJson(url);

            // The body is deserialized whatever the status code.
            var res = JsonConvert.DeserializeObject<T>(response.Content.ReadAsStringAsync().Result);

            return res;
        }

        /// <summary>
        /// Make a request for a specific webservice uri with content and JSON format
        /// </summary>
        /// <param name="url">The resource uri</param>
        /// <param name="objectToPost">The object which is being posted</param> 
        /// <returns>If the content is successfully accepted by the service, returns HttpResponseMessage</returns>
        private HttpResponseMessage PostJson(string url, object objectToPost)
        {
            var response = new HttpResponseMessage(HttpStatusCode.BadRequest);

            using (var httpClient = new HttpClient())
            {
                // A null objectToPost is sent as the JSON literal null.
                var httpContent = new StringContent(JsonConvert.SerializeObject(objectToPost), Encoding.UTF8, "application/json");

                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                SetOptionalHeaders(httpClient);

                // PostAsync does not throw on error statuses. The default completion option
                // buffers the body, so it is still readable after the client is disposed.
                response = httpClient.PostAsync(String.Format(ServiceBaseUri, url), httpContent).Result;

            }

            return response;
        }

        /// <summary>
        /// Make a request for a specific webservice uri with content and JSON format
        /// </summary>
        /// <param name="url">The resource uri</param>
        /// <param name="objectToPut">The object which is being put</param>
        /// <typeparam name="T">The Type of the object that is being put to the service</typeparam>
        /// <returns>If the content is successfully accepted by the service, returns HttpResponseMessage</returns>
        private HttpResponseMessage PutJson<T>(string url, T objectToPut) where T : class
        {
            var response = new HttpResponseMessage(HttpStatusCode.BadRequest);

            using (var httpClient = new HttpClient())
            {
                var httpContent = new StringContent(JsonConvert.SerializeObject(objectToPut), Encoding.UTF8, "application/json");

                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                SetOptionalHeaders(httpClient);

                response = httpClient.PutAsync(String.Format(ServiceBaseUri, url), httpContent).Result;
            }

            return response;
        }

        /// <summary>
        ///  Make a request to delete content for a specific webservice uri
        /// </summary>
        /// <param name="url">resource uri</param>
        /// <returns>If the request is successful returns HttpResponseMessage</returns>
        private HttpResponseMessage Delete(string url)
        {
            var response = new HttpResponseMessage(HttpStatusCode.BadRequest);

            using (var httpClient = new HttpClient())
            {
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                SetOptionalHeaders(httpClient);

                response = httpClient.DeleteAsync(String.Format(ServiceBaseUri, url)).Result;
            }

            return response;
        }

        /// <summary>
        /// Runs on each new client, so every request carries the auth and custom headers.
        /// DefaultRequestHeaders.Add throws for content headers such as Content-Type.
        /// </summary>
        private void SetOptionalHeaders(HttpClient httpClient)
        {
            if (AuthenticationHeaderValue != null)
            {
                httpClient.DefaultRequestHeaders.Authorization = AuthenticationHeaderValue;
            }
            if (CustomHeaders != null)
            {
                foreach (var headerValues in CustomHeaders)
                {
                    httpClient.DefaultRequestHeaders.Add(headerValues.Key, headerValues.Value);
                }
            }
        }

        /// <summary>
        /// The service body must be an OperationResult in JSON. Transport errors and unparsable
        /// bodies become a LogicError. An empty body deserializes to null.
        /// </summary>
        public OperationResult PostToService(string api, object objectToPost = null)
        {
            try
            {
                var response = PostJson(api, objectToPost);
                var res = JsonConvert.DeserializeObject<OperationResult>(response.Content.ReadAsStringAsync().Result);

                return res;
            }
            catch(Exception ex)
            {
                return OperationResult.LogicError("Hatalı servis bilgisi, hata mesajı:" + ex.Message);
            }
        }

        /// <summary>
        /// GET counterpart of PostToService with the same error mapping.
        /// </summary>
        public OperationResult GetFromService(string api)
        {
            try
            {
                var response = GetJson(api);
                var res = JsonConvert.DeserializeObject<OperationResult>(response.Content.ReadAsStringAsync().Result);

                return res;
            }
            catch(Exception ex)
            {
                return OperationResult.LogicError("Hatalı servis bilgisi, hata mesajı:" + ex.Message);
            }
        }
    }
}
