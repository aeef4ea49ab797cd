/*
 * Wraps the outcome of a bridge call as a payload plus an optional error message that serializes
 * with Newtonsoft.Json. The private constructors are reached only through the static From*
 * factories. IsError is derived from ErrorMessage, so there is no separate flag to keep in sync.
 */
using System;
using Newtonsoft.Json;

namespace Shared.Bridge
{
    public class CallResult
    {   
        [JsonProperty("payload")]
        public object Payload { get; set; }

        [JsonProperty("errorMessage")]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// This is computed and never stored, yet it is still written to JSON as "isError";
        /// FromErrorMessage with a null or empty message therefore yields IsError false.
        /// </summary>
        [JsonProperty("isError")]
        public bool IsError => !string.IsNullOrEmpty(ErrorMessage);
        
        private CallResult(object payload)
        {
            this.Payload = payload;
        }
        
        private CallResult(string errorMessage, object payload)
        {
            this.Payload = payload;
            this.ErrorMessage = errorMessage;
        }
        
        /// <summary>
        /// The payload becomes the fixed marker "exception", and the message is a fixed user-facing
        /// prefix followed by exception.Message.
        /// </summary>
        private CallResult(Exception exception)
        {
            Payload = "exception";
            ErrorMessage = "Uh... Sorry, but something really wrong happenned :( Error details were sent to the dev team. - " + exception.Message;
        }
        
        public static CallResult FromSuccessfulCall()
        {
            return new CallResult("OK");
        }

        public static CallResult FromSuccessfulCall(object payload)
        {
            return new CallResult(payload);
        }

        public static CallResult FromErrorMessage(string errorMessage, object payload)
        {
            return new CallResult(errorMessage, payload);
        }

        public static CallResult FromException(Exception ex)
        {
            return new CallResult(ex);
        }

        /// <summary>
        /// Returns null for successful results, since only the error constructors set ErrorMessage.
        /// </summary>
        public override string ToString()
        {
            return ErrorMessage;
        }
    }
}
