// Stand-in for the GameSparks SDK (no SDK here): the standard requests and responses the game sends and reads.
using GameSparks.Core;
using Newtonsoft.Json;

namespace GameSparks.Api.Requests
{
    using GameSparks.Api.Responses;

    public class AccountDetailsRequest : GSTypedRequest<AccountDetailsRequest, AccountDetailsResponse>
    {
        public AccountDetailsRequest() : base("AccountDetailsRequest") { }
        protected override GSTypedResponse BuildResponse(GSObject response) { return new AccountDetailsResponse(response); }
    }

    public class AuthenticationRequest : GSTypedRequest<AuthenticationRequest, AuthenticationResponse>
    {
        public AuthenticationRequest() : base("AuthenticationRequest") { }
        protected override GSTypedResponse BuildResponse(GSObject response) { return new AuthenticationResponse(response); }
        public AuthenticationRequest SetUserName(string userName) { request.AddString("userName", userName); return this; }
        public AuthenticationRequest SetPassword(string password) { request.AddString("password", password); return this; }
    }

    public class RegistrationRequest : GSTypedRequest<RegistrationRequest, RegistrationResponse>
    {
        public RegistrationRequest() : base("RegistrationRequest") { }
        protected override GSTypedResponse BuildResponse(GSObject response) { return new RegistrationResponse(response); }
        public RegistrationRequest SetUserName(string userName) { request.AddString("userName", userName); return this; }
        public RegistrationRequest SetDisplayName(string displayName) { request.AddString("displayName", displayName); return this; }
        public RegistrationRequest SetPassword(string password) { request.AddString("password", password); return this; }
    }

    public class ChangeUserDetailsRequest : GSTypedRequest<ChangeUserDetailsRequest, ChangeUserDetailsResponse>
    {
        public ChangeUserDetailsRequest() : base("ChangeUserDetailsRequest") { }
        protected override GSTypedResponse BuildResponse(GSObject response) { return new ChangeUserDetailsResponse(response); }
        public ChangeUserDetailsRequest SetDisplayName(string displayName) { request.AddString("displayName", displayName); return this; }
        public ChangeUserDetailsRequest SetOldPassword(string oldPassword) { request.AddString("oldPassword", oldPassword); return this; }
        public ChangeUserDetailsRequest SetNewPassword(string newPassword) { request.AddString("newPassword", newPassword); return this; }
    }
}

namespace GameSparks.Api.Responses
{
    [JsonConverter(typeof(GSResponseConverter))]
    public class AccountDetailsResponse : GSTypedResponse
    {
        public AccountDetailsResponse(GSData data) : base(data) { }
        public string DisplayName { get { return response.GetString("displayName"); } }
        public string UserId { get { return response.GetString("userId"); } }
    }

    /// <summary>
    /// This stub's AuthenticationResponse carries nothing beyond HasErrors and JSONString, while
    /// the SDK's response also exposes the user id, display name and auth token.
    /// </summary>
    public class AuthenticationResponse : GSTypedResponse
    {
        public AuthenticationResponse(GSData data) : base(data) { }
    }

    public class RegistrationResponse : GSTypedResponse
    {
        public RegistrationResponse(GSData data) : base(data) { }
    }

    public class ChangeUserDetailsResponse : GSTypedResponse
    {
        public ChangeUserDetailsResponse(GSData data) : base(data) { }
    }

    public class LogEventResponse : GSTypedResponse
    {
        public LogEventResponse(GSData data) : base(data) { }
    }

    public class LogChallengeEventResponse : GSTypedResponse
    {
        public LogChallengeEventResponse(GSData data) : base(data) { }
    }

    public class LeaderboardDataResponse : GSTypedResponse
    {
        public LeaderboardDataResponse(GSData data) : base(data) { }

        public GSEnumerable<_LeaderboardData> Data
        {
            get { return new GSEnumerable<_LeaderboardData>(response.GetObjectList("data"), d => new _LeaderboardData(d)); }
        }

        public class _LeaderboardData : GSTypedResponse
        {
            public _LeaderboardData(GSData data) : base(data) { }
            public long? Rank { get { return response.GetNumber("rank"); } }
            public string UserName { get { return response.GetString("userName"); } }
            public string When { get { return response.GetString("when"); } }
            public object GetNumberValue(string name) { return response.GetNumber(name); }
        }
    }

    public class AroundMeLeaderboardResponse : GSTypedResponse
    {
        public AroundMeLeaderboardResponse(GSData data) : base(data) { }
    }
}
