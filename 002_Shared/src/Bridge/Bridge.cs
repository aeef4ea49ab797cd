/*
 * Connects the web view to native code. Script-side calls arrive as URLs under a fixed prefix and
 * are parsed into a CallCommand. Each command is offered in turn to every registered method group,
 * and answers go back by evaluating window.carrierApp._bridge.receiveResponse with the call id and
 * a JSON payload. All traffic to the page passes through EvalJavaScript, which does nothing until
 * WebViewWrapper is set, so responses and logs produced before then are dropped.
 */
using Shared.Bridge.MethodGroups;
using Shared.Compilation;
using Shared.Exceptions;
using Shared.NativeInterfaces;
using Shared.Services;
using Shared.Services.Filesystem;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace Shared.Bridge
{
    public class Bridge
    {
        public IWebViewWrapper WebViewWrapper { get; set; }
        private readonly ILogger log;
        private readonly IAnalytics analytics;

        /// <summary>
        /// The order of this list is the order in which each call is offered to the groups; the
        /// constructor fills it.
        /// </summary>
        public List<MethodGroup> MethodGroups = new List<MethodGroup>();

        private readonly string methodCallScheme = "http://methodcall.api/";
        private readonly string callIdVariableName = "callid";

        public Bridge(NativeServices services, UsageTracker usageTracker, ProjectLoader projectLoader)
        {
            // Set before the groups are built, so a group constructor that reads services.Bridge
            // already finds this instance.
            services.Bridge = this;
            this.log = services.Log;
            this.analytics = services.Analytics;

            // CompilationMethods gets Log, which forwards text to the page console, while
            // EnvironmentMethods gets raw EvalJavaScript.
            this.MethodGroups.Add(new CompilationMethods(services, Log));
            this.MethodGroups.Add(new UserMethods(services, usageTracker));
            this.MethodGroups.Add(new ProjectMethods(services, projectLoader));
            this.MethodGroups.Add(new MarketingMethods(services));
            this.MethodGroups.Add(new EnvironmentMethods(services, usageTracker, EvalJavaScript));
        }

        /// <summary>
        /// The argument is pasted verbatim after window.carrierApp., so it must be a complete
        /// JavaScript expression, e.g. "f(1)" becomes window.carrierApp.f(1).
        /// </summary>
        public void CallCarrierAppFunction(string functionWithParams)
        {
            EvalJavaScript($"window.carrierApp.{functionWithParams}");
        }

        /// <summary>
        /// ParseCallUrl removes as many leading characters as this prefix has without checking
        /// them, so URLs should pass this test first.
        /// </summary>
        public bool UrlIsMethodCall(string url)
        {
            return url.StartsWith(methodCallScheme);
        }

        /// <summary>
        /// async void: anything not caught here is lost, so every failure is answered through
        /// Respond, except a URL that cannot be parsed, which has no call to answer and is only
        /// logged.
        /// </summary>
        public async void HandleMethodCallRequest(string url)
        {
            CallCommand callCommand = null;
            try
            {
                callCommand = ParseCallUrl(url);
                // The loop has no break: each group is awaited in list order with the same command
                // and the same Respond callback.
                foreach (var methodGroup in this.MethodGroups)
                {
                    await methodGroup.HandleMethodCallRequest(callCommand, Respond);
                }
            }
            catch (CodeRunException ex)
            {
                Respond(callCommand, CallResult.FromErrorMessage(ex.Message, ex.ToString()));
            }
            catch (Exception ex)
            {
                this.analytics.TrackError(ex, new Dictionary<string, string> { { "CallCommandUrl", url } });
                this.log.Error(new AppException("An error happenned during HandleMethodCallRequest() of the Bridge.", ex));
                if (callCommand != null)
                {
                    Respond(callCommand, CallResult.FromErrorMessage(ex.Message, ex.ToString()));
                }
            }
        }

        private void Respond(CallCommand callCommand, object response)
        {
            // Plain results are wrapped as successful calls; CallResult values, including errors,
            // pass through unchanged.
            if (!(response is CallResult))
            {
                response = CallResult.FromSuccessfulCall(response);
            }

            var serializedData = ToSecureJson(response);
            // A Guid in its default form holds only hex digits and hyphens, so the single quotes
            // need no escaping; the payload goes in as a JavaScript object literal.
            EvalJavaScript($"window.carrierApp._bridge.receiveResponse('{callCommand.CallId}', {serializedData});");
        }

        public static string ToSecureJson(object obj)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(obj, Newtonsoft.Json.Formatting.None,
                new Newtonsoft.Json.JsonSerializerSettings()
                {
                    NullValueHandling = Newtonsoft.Json.NullValueHandling.Include,
                    StringEscapeHandling = Newtonsoft.Json.StringEscapeHandling.EscapeNonAscii,
                    ContractResolver = new Newtonsoft.Json.Serialization.DefaultContractResolver
                    {
                        NamingStrategy = new Newtonsoft.Json.Serialization.CamelCaseNamingStrategy()
                    }
            });
        }

        private void Log(string message)
        {
            // Serializing the string yields a quoted, escaped string literal, so quotes or
            // newlines in message cannot end the argument early.
            EvalJavaScript("window.carrierApp.consoleWriteLog(" + ToSecureJson(message) + ");");
        }

        private void EvalJavaScript(string script)
        {
            // Without a wrapper the script is discarded, not queued.
            if (WebViewWrapper == null)
            {
                return;
            }

            WebViewWrapper.EvalJavaScript(script);
        }

        public CallCommand ParseCallUrl(string url)
        {
            CallCommand callCommand = new CallCommand();
            string[] splitUrl = url.Substring(this.methodCallScheme.Length).Split('?');
            string[] methodGroupAndMethod = splitUrl[0].Split('.');
            callCommand.MethodGroupName = methodGroupAndMethod[0];
            callCommand.MethodName = methodGroupAndMethod[1];
            // Only values are URL-decoded. A URL without '?', a pair without '=' or a repeated key
            // throws here (IndexOutOfRangeException or ArgumentException), and the callid value
            // itself also stays in Parameters.
            var parameters = splitUrl[1]
                .Split('&')
                .Select(item => item.Split('='))
                .ToDictionary(elements => elements[0], elements => WebUtility.UrlDecode(elements[1]));

            if (!parameters.ContainsKey(this.callIdVariableName))
            {
                throw new AppException("WebNativeBridge method call does not have a callid in the parameters dictionary");
            }

            callCommand.Parameters = parameters;
            // Guid.Parse throws FormatException on a malformed id, after the command object is
            // already partly filled.
            callCommand.CallId = Guid.Parse(parameters[this.callIdVariableName]);

            return callCommand;
        }
    }
}
