/*
 * Builds a LogChallengeEventRequest with event key ONLINEBINGO; fluent setters fill the challenge
 * instance and a number, and replies come back as a plain LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

	namespace GameSparks.Api.Requests{
		public class LogChallengeEventRequest_ONLINEBINGO : GSTypedRequest<LogChallengeEventRequest_ONLINEBINGO, LogChallengeEventResponse>
		{
			public LogChallengeEventRequest_ONLINEBINGO() : 
					base("LogChallengeEventRequest"){
				request.AddString("eventKey", "ONLINEBINGO");
			}
			
			protected override GSTypedResponse BuildResponse(GSObject response) 
			{
				return new LogChallengeEventResponse(response);
			}

            public LogChallengeEventRequest_ONLINEBINGO SetChallengeInstanceId( string challengeInstanceId )
			{
				request.AddString("challengeInstanceId", challengeInstanceId );
				return this;
			}
			
			/// <summary>
			/// The value is stored under the key BINGO even though the event key is ONLINEBINGO.
			/// </summary>
			public LogChallengeEventRequest_ONLINEBINGO Set_BINGO( long value )
			{
				request.AddNumber("BINGO", value );
				return this;
			}
		}
	}
