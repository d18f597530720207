/*
 * Forwards messages to Logger at info, debug or error level, under the source name welleDex.
 */
using vallera;

namespace welleDex
{
	public static class LogHandlerIOS
	{
		public static void Info (object message)
		{
			// Adding to an empty string turns a null message into an empty text.
			Logger.Log (Logger.LogLevel.INFO, "" + message, "welleDex");
		}

		public static void Debug (string message)
		{
			Logger.Log (Logger.LogLevel.DEBUG, message, "welleDex");
		}

		public static void Error (string message)
		{
			Logger.Log (Logger.LogLevel.ERROR, message, "welleDex");
		}
	}
}
