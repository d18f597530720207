/*
 * Prints log lines to the console: Log adds the level and class name, and Debug adds a fixed
 * label.
 */
using System;
using SQLite;

namespace vallera
{
	public class Logger {
		public Logger()
		{
		}

		public static void Log(LogLevel level, string message, string className) {
			Console.WriteLine (level.ToString() + ": " + className + " - " + message);
		}
			
		public enum LogLevel {
			DEBUG,
			INFO,
			WARN,
			ERROR
		};

		public static void Debug(String message) {
			Console.WriteLine ("Debug: " + message);
		}
	}
}
