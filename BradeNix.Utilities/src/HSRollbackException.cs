using System;

namespace BradeNix.Utilities
{
	/// <summary>
	/// HSRollbackException is an exception class for exceptions that must force a rollback
	/// </summary>
	public class HSRollbackException : HSException
	{
		#region Initialization

		/// <summary>
		/// constructor with inner exception
		/// </summary>
		/// <param name="innerException"></param>
		public HSRollbackException(Exception innerException) : base(innerException.Message,innerException)
		{
		}

		/// <summary>
		/// constructor with message
		/// </summary>
		/// <param name="message"></param>
		public HSRollbackException(string message) : base(message)
		{
		}

		/// <summary>
		/// constructor with message and inner exception
		/// </summary>
		/// <param name="message"></param>
		/// <param name="innerException"></param>
		public HSRollbackException(string message, Exception innerException) : base(message, 
                                                                                     innerException)
		{
		}

		#endregion
	}
}
