/*
 * Builds a LogEventRequest with event key TOTALXP outside any challenge; Set_XP stores the number
 * under key XP and returns this, and replies are wrapped as a LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

	namespace GameSparks.Api.Requests{
		public class LogEventRequest_TOTALXP : GSTypedRequest<LogEventRequest_TOTALXP, LogEventResponse>
		{
			public LogEventRequest_TOTALXP() : 
					base("LogEventRequest"){
				request.AddString("eventKey", "TOTALXP");
			}
			
			protected override GSTypedResponse BuildResponse(GSObject response) 
			{
				return new LogEventResponse(response);
			}
			
			public LogEventRequest_TOTALXP Set_XP( long value )
			{
				request.AddNumber("XP", value );
				return this;
			}
		}
	}
