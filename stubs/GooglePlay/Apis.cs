// Stand-in for Google Play services: the API client and call statuses.
using Android.Content;

namespace Android.Gms.Common.Apis
{
    public interface IResult
    {
        Statuses Status { get; }
    }

    public class Statuses
    {
        public Statuses(int statusCode, string statusMessage)
        {
            StatusCode = statusCode;
            StatusMessage = statusMessage;
        }

        public int StatusCode { get; private set; }
        public string StatusMessage { get; private set; }
        public bool IsSuccess => StatusCode == 0;
    }

    public class Api
    {
        public Api(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class GoogleApiClient
    {
        public bool IsConnected { get; private set; }

        public void Connect()
        {
            // This connects at once, where Google Play services connects asynchronously and
            // reports the outcome through callbacks.
            IsConnected = true;
        }

        public void Disconnect()
        {
            IsConnected = false;
        }

        public class Builder
        {
            private readonly GoogleApiClient client = new GoogleApiClient();

            public Builder(Context context)
            {
            }

            /// <summary>
            /// The api and options are ignored.
            /// </summary>
            public Builder AddApi(Api api, object options)
            {
                return this;
            }

            public GoogleApiClient Build()
            {
                return client;
            }
        }
    }
}
