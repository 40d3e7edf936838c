/*
 * Parses a PubNub publish reply into a status code and a status message. After validation, element
 * 0 is parsed as an integer and element 1 is cast to string; a non-numeric code throws, since
 * nothing here catches it.
 */
using System;

namespace Assets.scripts.mastermind.hol.chat
{
	public class MMPubnubReturnMessage
	{
		public int StatusCode { get; set; }
		public string StatusMessage { get; set; }


		public MMPubnubReturnMessage ()
		{
		}
		public static MMPubnubReturnMessage FromResponse(string response)
		{
			object[] returnMessageArray =  MMPubnubResponseHelper.ValidateMessage(response);
			if (returnMessageArray == null) 
				return null;

			MMPubnubReturnMessage returnMessage = new MMPubnubReturnMessage{ StatusCode = Int32.Parse(returnMessageArray[0].ToString()), StatusMessage = (string)returnMessageArray[1]};
			
			return returnMessage;
		}
		
		public override string ToString()
		{
			return string.Format("SentMessageResponse: {{ StatusCode: {0}, StatusMessage: {1} }}", StatusCode, StatusMessage);
		}
	}
}
