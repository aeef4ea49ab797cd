/*
 * Base for services that talk to the backend through the native HTTP requester. GetUri builds a
 * backend URL from the client key, controller, action and optional id; GetJsonAsync fetches that
 * URL as a string, and GetAzureJsonAsync fetches any absolute URI given as text.
 */
using Shared.NativeInterfaces;
using System;
using System.Threading.Tasks;

namespace Shared.Services {

    public class BackendUser : NativeServiceUser {

        protected IHttpRequester client;
        protected readonly string clientAuthKey = "YOUR_CLIENT_AUTH_KEY";

        public BackendUser(NativeServices nativeServices) : base(nativeServices) {
            client = nativeServices.HttpRequester;
        }

        protected async Task<string> GetJsonAsync(string controller, string action, string id = null) {
            var uri = GetUri(controller, action, id);
            return await client.GetStringAsync(uri);
        }

        protected Uri GetUri(string controller, string action, string id = null) {
            // A null id ends the URL at the action; an id of "7" appends "/7" after it.
            var idString = id == null ? "" : "/" + id;
            return new Uri("https://backend.example/" + clientAuthKey + "/" + controller + "/" + action + idString);
        }

        protected async Task<string> GetAzureJsonAsync(string uri) {
            return await client.GetStringAsync(new Uri(uri));
        }
    }
}
