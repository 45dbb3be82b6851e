/*
 * Builds a LogChallengeEventRequest whose event key is fixed to BINGO, letting callers chain the
 * challenge instance and BINGO number before sending; replies are wrapped as a plain
 * LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

	namespace GameSparks.Api.Requests{
		public class LogChallengeEventRequest_BINGO : GSTypedRequest<LogChallengeEventRequest_BINGO, LogChallengeEventResponse>
		{
			public LogChallengeEventRequest_BINGO() : 
					base("LogChallengeEventRequest"){
				request.AddString("eventKey", "BINGO");
			}
			
			protected override GSTypedResponse BuildResponse(GSObject response) 
			{
				return new LogChallengeEventResponse(response);
			}

            /// <summary>
            /// Names the challenge instance that the event is logged against.
            /// </summary>
            public LogChallengeEventRequest_BINGO SetChallengeInstanceId( string challengeInstanceId )
			{
				request.AddString("challengeInstanceId", challengeInstanceId );
				return this;
			}
			
			public LogChallengeEventRequest_BINGO Set_BINGO( long value )
			{
				request.AddNumber("BINGO", value );
				return this;
			}
		}
	}
