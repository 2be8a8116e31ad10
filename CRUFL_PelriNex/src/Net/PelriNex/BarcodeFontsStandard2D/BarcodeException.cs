/*
 * Exception that carries its own integer error code and message, which are read back through
 * GetErrorCode and GetMessage instead of the base Exception properties.
 */
using System;

namespace Net.PelriNex.BarcodeFontsStandard2D
{
    /// <summary>
    /// Barcode Exception for Barcode Fonts sample program.
    /// </summary>
    public class BarcodeException : Exception
    {
        private int m_errorCode;
        private string m_message;

        public BarcodeException()
        {
            // With no arguments the error code is 999.
            m_errorCode = 999;
        }

        public BarcodeException(int errorCode)
        {
            m_errorCode = errorCode;
        }

        public BarcodeException(String message)
        {
            // Only the message is set here, so the error code stays at its default of 0.
            m_message = message;
        }

        public BarcodeException(String message, int errorCode)
        {
            m_errorCode = errorCode;
            m_message = message;
        }

        public int GetErrorCode()
        {
            return m_errorCode;
        }

        public String GetMessage()
        {
            return m_message;
        }
    }
}
