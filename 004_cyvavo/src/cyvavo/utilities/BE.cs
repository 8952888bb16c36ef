/*
 * Builds a WarningException for a user-facing error and stores an integer code under Data["code"].
 * Every overload ends in Warning(string, int), which passes the text through the static convertor
 * when one is set and then throws the exception itself. None of these methods ever returns, so a
 * caller's own throw never runs. Fail and ViewFail add a fixed failure prefix before that step, so
 * the convertor receives the prefixed text.
 */
using System.ComponentModel;
namespace cyvavo.utilities {
    /// <summary>
    /// 警告信息
    /// </summary>
    public class BE {
        /// <summary>
        /// Shared by every caller in the process; while it is null, messages are used unchanged.
        /// </summary>
        public static BELanguageConvert convertor = null;

        /// <summary>
        /// 警告异常
        /// </summary>
        /// <param name="Message"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static WarningException WarningF(string Message, params object[] args) {
            // Message is a composite format string, so literal braces must be doubled, and a
            // placeholder index beyond args throws FormatException before any exception is built.
            return Warning(string.Format(Message, args), ErrorCode.Function);
        }

        /// <summary>
        /// 警告异常
        /// </summary>
        /// <param name="Message"></param>
        /// <returns></returns>
        public static WarningException Warning(string Message) {
            return Warning(Message, ErrorCode.Function);
        }

        /// <summary>
        /// 警告异常
        /// </summary>
        /// <param name="Message"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        public static WarningException Warning(string Message, ErrorCode code) {
            return Warning(Message, (int)code);
        }

        /// <summary>
        /// 警告异常
        /// </summary>
        /// <param name="Message"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        public static WarningException Warning(string Message, int code) {
            if (convertor!=null) Message = convertor(Message);

            WarningException ex = new WarningException(Message);
            ex.Data.Add("code", code);
            throw ex;
        }

        public static WarningException Fail(string message, ErrorCode code = ErrorCode.Function) {
            message = "操作失败：" + message;
            return BE.Warning(message, code);
        }

        public static WarningException ViewFail(string message) {
            return BE.Fail(message,ErrorCode.ViewPage);
        }
    }
}
