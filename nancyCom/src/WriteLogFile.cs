/*
 * Appends timestamped lines to a per-day log file in a logsNancy folder under the current working
 * directory. WriteLog builds the folder path and the dated file name, creates the folder if
 * needed, and writes the line that formatMessage prefixes with the current time. Any exception is
 * swallowed, and the caller only gets false.
 */
using System;
using System.IO;
using System.Linq;

namespace nancyCom
{
    class WriteLogFile
    {
        public static bool WriteLog(string strFileName, string strMessage)
        {
            string strAux = "";
            string filePath = "";

            try
            {
                filePath = System.IO.Directory.GetCurrentDirectory().ToString() + "\\logsNancy";
               
                // Year, month and day are joined without padding, so month 3 and day 5 add "35"
                // after the year digits, ahead of the given name.
                strFileName = DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString() + DateTime.Now.Day.ToString() + strFileName;

                if (!Directory.Exists(filePath))
                {
                    Directory.CreateDirectory(filePath);
                }


                // FileMode.Append creates the file if it is absent and positions at its end, so
                // each call adds exactly one line.
                FileStream objFilestream = new FileStream(string.Format("{0}\\{1}", filePath, strFileName), FileMode.Append, FileAccess.Write);
                StreamWriter objStreamWriter = new StreamWriter(objFilestream);
                strAux = formatMessage(strMessage);
                objStreamWriter.WriteLine(strAux);
                objStreamWriter.Close();
                objFilestream.Close();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        private static string formatMessage(string strMessage)
        {
            string strAux = "";
            DateTime dtActual = DateTime.Now;
            // Milliseconds follow the culture-formatted time unpadded, so 7 ms appears as ".7"
            // before the arrow.
            strAux += dtActual.ToString() + '.' + dtActual.Millisecond.ToString() + "-> ";
            
            strAux += strMessage;
            return strAux;
        }

    }
}
