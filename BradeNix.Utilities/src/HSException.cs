using System;

namespace BradeNix.Utilities
{
	/// <summary>
	/// HSException is an exception that logs itself when it is created.
	/// </summary>
	[Serializable]
	public class HSException : ApplicationException, System.Runtime.Serialization.ISerializable
	{
		private ErrorType error;
		/// <summary>
		/// Corresponding error ID from database.  This can be used to determine
		/// how the application should retry the operation, if possible.
		/// </summary>
		private int errorId;

		#region Initialization

		/// <summary>
		/// default constructor
		/// </summary>
		public HSException()
		{
			this.logException();
            this.error = ErrorType.GeneralError;
		}

		/// <summary>
		/// constructor with message
		/// </summary>
		/// <param name="message"></param>
		public HSException(string message) : base(message)
		{
			this.logException();
			this.error = ErrorType.GeneralError;
		}

		/// <summary>
		/// constructor with message and error type
		/// </summary>
		/// <param name="message"></param>
		/// <param name="errType"></param>
		public HSException(string message, ErrorType errType) : this(message, errType, 0)
		{
		}

        public HSException(string message, ErrorType errType, int errId) : base(message)
        {
            this.logException();
            this.error = errType;
            this.errorId = errId;
        }

		/// <summary>
		/// constructor with message, inner exception and error type
		/// </summary>
		/// <param name="message"></param>
		/// <param name="innerException"></param>
		/// <param name="errType"></param>
		public HSException(string message, Exception innerException, ErrorType errType) : this(message,innerException,errType,0)
		{
		}

        public HSException(string message, Exception innerException, ErrorType errType, int errId)
            : base(message, innerException)
        {
            this.logException();
            this.error = errType;
            this.errorId = errId;
        }

		/// <summary>
		/// constructor with message and inner exception
		/// </summary>
		/// <param name="message"></param>
		/// <param name="innerException"></param>
		public HSException(string message, Exception innerException) : base(message,innerException)
		{
			this.logException();
            this.error = ErrorType.GeneralError;
		}

		#endregion

		#region Public properties
		/// <summary>
		/// the type of error
		/// </summary>
		public ErrorType Error
		{
			get {return this.error;}
		}

        /// <summary>
        /// Provides the database error ID.
        /// </summary>
        public int ErrorId
        {
            get { return this.errorId; }
        }
		#endregion

		#region privates

		/// <summary>
		/// logs exceptions to the file
		/// </summary>
		private void logException()
		{
			// if there is a message
			if (this.Message != null  &&  this.Message != String.Empty)
			{
				// if there's no inner exception
				if (this.InnerException == null)
				{
					HSLog.Log(HSLog.LogType.File,HSLog.Severity.Error,string.Format(",(Exception), {0}",this.Message));
				}
				// there is an inner exception
				else
				{
					HSLog.Log(HSLog.LogType.File,HSLog.Severity.Error,string.Format(",(Exception), {0} [{1}] : {2}",this.Message,this.InnerException.Message,this.InnerException.Source));
				}
			}
		}
		#endregion


		#region ISerializable Members

		protected HSException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
			error = (ErrorType)info.GetInt32("Error");
			errorId = info.GetInt32("ErrorId");
		}

		void System.Runtime.Serialization.ISerializable.GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			info.AddValue("Error", (int)error);
			info.AddValue("ErrorId", errorId);
			base.GetObjectData (info, context);
		}
		#endregion
	}
}
