using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace TORREVIK_IP_P_plugin
{
	/// <summary>
	/// The plugin's entry: the two calls of the host program.
	/// </summary>
	public static unsafe class Plugin
	{
		/// <summary>
		/// The diag block that Init makes; Log and Alarm post to its thread.
		/// </summary>
		private static TORREVIK_Diag_t* diag;

		/// <summary>
		/// Starts the module on the controller's status block: the module start-up, the diagnostics
		/// thread and its polling thread, then the start-up check of the extension modules.
		/// </summary>
		public static void Init(IntPtr torrevikIp, string diagServer, string diagPort)
		{
			Module1.torrevik_ip = (TORREVIK_IP_P_t*)torrevikIp;
			global::CrtImplementationDetails.LanguageSupport languageSupport;
			Module1.LanguageSupportInit(&languageSupport);
			Module1.Initialize(&languageSupport);
			Module1.LanguageSupportDestroy(&languageSupport);

			diag = (TORREVIK_Diag_t*)Module1.@new((uint)sizeof(TORREVIK_Diag_t));
			*diag = default(TORREVIK_Diag_t);
			diag->s = -1;
			diag->server = (sbyte*)Marshal.StringToHGlobalAnsi(diagServer);
			diag->port = (sbyte*)Marshal.StringToHGlobalAnsi(diagPort);
			var diagThread = new Thread(() => Module1.MyThreadFunction(diag)) { IsBackground = true };
			diagThread.Start();
			diag->dwThreadId = (uint)diagThread.ManagedThreadId;
			new Thread(() => { while (true) { Module1.DiagPoll(diag, Module1.GetTickCount()); Module1.Sleep(100); } }) { IsBackground = true }.Start();

			Module1.piExtModulesCheck();
		}

		/// <summary>
		/// Appends a finished probe's record to the probe log.
		/// </summary>
		public static void ProbeFinished(string record)
		{
			var proberec = Marshal.StringToHGlobalAnsi(record);
			Module1.PI_PROBEFINISHED((sbyte*)proberec);
			Marshal.FreeHGlobal(proberec);
		}

		/// <summary>
		/// Sends a log line to the diagnostics server.
		/// </summary>
		public static void Log(string text) { Post(0, text); }

		/// <summary>
		/// Sends an alarm with the controller's alarm state to the diagnostics server.
		/// </summary>
		public static void Alarm(string message) { Post(1, message); }

		/// <summary>
		/// Posts a message of the type with its text as a std::string to the diagnostics thread,
		/// which frees both.
		/// </summary>
		private static void Post(int type, string text)
		{
			var msg = (diagThreadMsg_t*)Module1.@new((uint)sizeof(diagThreadMsg_t));
			msg->type = type;
			msg->text = (std.basic_string*)Module1.@new((uint)sizeof(std.basic_string));
			var chars = Marshal.StringToHGlobalAnsi(text);
			Module1.StringInit(msg->text, (sbyte*)chars);
			Marshal.FreeHGlobal(chars);
			Module1.PostThreadMessageA(diag->dwThreadId, 1024, 0, (nint)msg);
		}
	}
}
