using System;
using System.Diagnostics;
using System.Resources;

namespace DRALAREN.Tools
{
    #region ErrorHandler

    /// <summary>
    /// Holds a single last-error string built from resource-manager messages keyed "Error_" plus
    /// the number.
    /// </summary>
    public class ErrorHandler
    {
        private ResourceManager m_integrationResourceMgr;
        private string m_lastError = string.Empty;

        /// <summary>
        /// Contructor
        /// </summary>
        /// <param name="integrationResourceMgr">Client Resource manager</param>
        public ErrorHandler(ResourceManager integrationResourceMgr)
        {
            m_integrationResourceMgr = integrationResourceMgr;
        }

        /// <summary>
        /// Reset error state
        /// </summary>
        public void ResetError()
        {
            // Clear last error
            m_lastError = string.Empty;
        }

        /// <summary>
        /// Did an error occur?
        /// </summary>
        /// <returns></returns>
        public bool ErrorOccurred()
        {
            // An empty string means no error is pending; every SetLastError leaves a non-empty
            // message.
            return (m_lastError.Length > 0);
        }

        /// <summary>
        /// Get last error, and reset error condition
        /// </summary>
        /// <returns></returns>
        public string GetLastError()
        {
            string error = m_lastError;

            // Reset error
            ResetError();

            return error;
        }

        public string GetLastErrorWithoutReset()
        {
            return m_lastError;
        }

        public void SetLastError(long errorId, params object[] msgParams)
        {
            //Clear the last Error
            m_lastError = string.Empty;

            if (m_integrationResourceMgr != null)
            {
                // A missing resource returns null, handled by the generic message below.
                m_lastError = m_integrationResourceMgr.GetString("Error_" + errorId.ToString());
                if (m_lastError == null)
                {
                    m_lastError = string.Format("Unknown Error Message: Error number {0}.", errorId);
                }
                else
                {
                    // The resource text is a format string, so it must have no more placeholders
                    // than the parameters passed; e.g. id 7 with text "Bad {0}" and "x" gives "7:
                    // Bad x".
                    m_lastError = string.Format(m_lastError, msgParams);
                    m_lastError = string.Format("{0}: {1}", errorId, m_lastError);
                }
            }
            else
            {
                m_lastError = string.Format("Error Handler Manager not initialized.  Error number {0}.", errorId);
            }

            Trace.WriteLine(m_lastError);

        }

        /// <summary>
        /// Throw an exception
        /// </summary>
        /// <param name="errorId">The error number.</param>
        /// <param name="msgParams">The error message parameters.</param>
        public void ThrowException(long errorId, params object[] msgParams)
        {
            SetLastError(errorId, msgParams);
            // The message stays stored after the throw, so ErrorOccurred remains true until it is
            // reset.
            throw (new Exception(m_lastError));
        }

    }

    #endregion
}
