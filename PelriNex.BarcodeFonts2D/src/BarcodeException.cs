/*
 * Barcode error that keeps an optional text and an integer code in its own fields, read back
 * through GetErrorCode and GetMessage.
 */
using System;

namespace PelriNex.BarcodeFonts2D
{
	public class BarcodeException : Exception, IDisposable
	{
		public enum ErrorType
		{
			InvalidDataInDataStringStrictMode
		}

		private string m_message;

		private int m_errorCode;

		public BarcodeException(string message, int errorCode)
		{
			m_message = message;
			m_errorCode = errorCode;
		}

		public BarcodeException(int errorCode)
		{
			m_errorCode = errorCode;
		}

		/// <summary>
		/// The enum value becomes the code, so InvalidDataInDataStringStrictMode gives 0, the same
		/// code a message-only exception keeps by default.
		/// </summary>
		public BarcodeException(ErrorType errorType)
		{
			m_errorCode = (int)errorType;
		}

		public BarcodeException(string message)
		{
			m_message = message;
		}

		public BarcodeException()
		{
			m_errorCode = 999;
		}

		public int GetErrorCode()
		{
			return m_errorCode;
		}

		public string GetMessage()
		{
			return m_message;
		}

		protected virtual void Dispose(bool disposing)
		{
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
