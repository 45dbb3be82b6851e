/*
 * Builds a LogChallengeEventRequest with event key TOTALXP, tied to a challenge instance and
 * carrying a number under the XP key; replies are wrapped as a plain LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

	namespace GameSparks.Api.Requests{
		public class LogChallengeEventRequest_TOTALXP : GSTypedRequest<LogChallengeEventRequest_TOTALXP, LogChallengeEventResponse>
		{
			public LogChallengeEventRequest_TOTALXP() : 
					base("LogChallengeEventRequest"){
				request.AddString("eventKey", "TOTALXP");
			}
			
			protected override GSTypedResponse BuildResponse(GSObject response) 
			{
				return new LogChallengeEventResponse(response);
			}

            /// <summary>
            /// Each setter returns this, so calls can be chained before the request is sent.
            /// </summary>
            public LogChallengeEventRequest_TOTALXP SetChallengeInstanceId( string challengeInstanceId )
			{
				request.AddString("challengeInstanceId", challengeInstanceId );
				return this;
			}
			
			public LogChallengeEventRequest_TOTALXP Set_XP( long value )
			{
				request.AddNumber("XP", value );
				return this;
			}
		}
	}
