/*
 * Builds a LogEventRequest with event key BINGO, not bound to any challenge; Set_BINGO adds the
 * number under key BINGO and returns this for chaining, and replies become a LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

	namespace GameSparks.Api.Requests{
		public class LogEventRequest_BINGO : GSTypedRequest<LogEventRequest_BINGO, LogEventResponse>
		{
			public LogEventRequest_BINGO() : 
					base("LogEventRequest"){
				request.AddString("eventKey", "BINGO");
			}
			
			protected override GSTypedResponse BuildResponse(GSObject response) 
			{
				return new LogEventResponse(response);
			}
			
			public LogEventRequest_BINGO Set_BINGO( long value )
			{
				request.AddNumber("BINGO", value );
				return this;
			}
		}
	}
