using UnityEngine;

namespace Network
{
	public static class StatusCodeUtil
	{
		/// <summary>
		/// A code that is not defined maps to UNKNOWN_ERROR. If an exception is caught, the result
		/// stays Non.
		/// </summary>
		public static StatusCode Change(int data)
		{
			StatusCode statusCode = StatusCode.Non;
			try {
				int num = (int)data;
				if (System.Enum.IsDefined(typeof(StatusCode), (int)num)) {
					statusCode = (StatusCode)num;
				}
				else {
					Debug.LogWarning("StatusCode#Change not found data=[" + data + "] num=" + num);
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
