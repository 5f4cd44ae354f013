// Stands in for the QuasaLia.IxmeVia logging library, which can't be had here.
namespace QuasaLia.IxmeVia.Log
{
	using System;
	using System.IO;

	public static class Logger
	{
		public static void WriteErrorLog(string message)
		{
			File.AppendAllText(AppDomain.CurrentDomain.BaseDirectory + "App_Data/error.log", DateTime.Now + " " + message + Environment.NewLine);
		}
	}
}
