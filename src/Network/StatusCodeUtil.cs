/*
 * Converts a raw integer from a response into the StatusCode enum.
 */
using UnityEngine;

namespace Network
{
	public static class StatusCodeUtil
	{
		public static StatusCode Change(int data)
		{
			StatusCode statusCode = StatusCode.Non;
			try {
				// Defined values are cast directly, and any other number becomes UNKNOWN_ERROR. If
				// the check itself throws, the result stays Non.
				if (System.Enum.IsDefined(typeof(StatusCode), data)) {
					statusCode = (StatusCode)data;
				}
				else {
					Debug.LogWarning("StatusCode#Change not found data=[" + data + "] num=" + data);
					statusCode = StatusCode.UNKNOWN_ERROR;
				}
			}
			catch (System.Exception e) {
				Debug.LogWarning("StatusCode#Change wrong data=[" + data + "] e=" + e);
			}
			return statusCode;
		}
		
	}
}
