/*
 * Builds a LogEventRequest with event key ONLINEBINGO and no challenge instance; replies become a
 * LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

	namespace GameSparks.Api.Requests{
		public class LogEventRequest_ONLINEBINGO : GSTypedRequest<LogEventRequest_ONLINEBINGO, LogEventResponse>
		{
			public LogEventRequest_ONLINEBINGO() : 
					base("LogEventRequest"){
				request.AddString("eventKey", "ONLINEBINGO");
			}
			
			protected override GSTypedResponse BuildResponse(GSObject response) 
			{
				return new LogEventResponse(response);
			}
			
			/// <summary>
			/// Stores the number under key BINGO, not ONLINEBINGO, and returns this for chaining.
			/// </summary>
			public LogEventRequest_ONLINEBINGO Set_BINGO( long value )
			{
				request.AddNumber("BINGO", value );
				return this;
			}
		}
	}
