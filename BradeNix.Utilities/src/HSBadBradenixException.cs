using System;

namespace BradeNix.Utilities
{
	/// <summary>
	/// HSBadBradenixException is an exception class for errors from a bad device.
	/// </summary>
	public class HSBadBradenixException : HSException
	{
		#region Initialization

		/// <summary>
		/// constructor with inner exception
		/// </summary>
		/// <param name="innerException"></param>
        public HSBadBradenixException(Exception innerException)
            : base(innerException.Message,innerException)
		{
		}

		/// <summary>
		/// constructor with message
		/// </summary>
		/// <param name="message"></param>
        public HSBadBradenixException(string message) : base(message)
		{
		}

		/// <summary>
		/// constructor with message and inner exception
		/// </summary>
		/// <param name="message"></param>
		/// <param name="innerException"></param>
        public HSBadBradenixException(string message, Exception innerException)
            : base(message,innerException)
		{
		}

        #endregion Initialization
    }
}
