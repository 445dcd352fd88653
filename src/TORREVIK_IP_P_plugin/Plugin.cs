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
		/// Starts the module on the controller's status block: the module start-up, the diagnostics
		/// thread and its polling thread, then the start-up check of the extension modules.
		/// </summary>
		public static void Init(IntPtr torrevikIp, string diagServer, string diagPort)
		{
			Module1.torrevik_ip = (TORREVIK_IP_P_t*)torrevikIp;
			global::b.LanguageSupport languageSupport;
			Module1.LanguageSupportInit(&languageSupport);
			Module1.Initialize(&languageSupport);
			Module1.LanguageSupportDestroy(&languageSupport);

			var diag = (TORREVIK_Diag_t*)Module1.@new((uint)sizeof(TORREVIK_Diag_t));
			*diag = default(TORREVIK_Diag_t);
			diag->s = -1;
			diag->server = (sbyte*)Marshal.StringToHGlobalAnsi(diagServer);
			diag->port = (sbyte*)Marshal.StringToHGlobalAnsi(diagPort);
			var diagAddress = (IntPtr)diag;
			var diagThread = new Thread(() => Module1.MyThreadFunction((void*)diagAddress)) { IsBackground = true };
			diagThread.Start();
			diag->dwThreadId = (uint)diagThread.ManagedThreadId;
			new Thread(() => { while (true) { Module1.DiagPoll((TORREVIK_Diag_t*)diagAddress, Module1.GetTickCount()); Module1.Sleep(100); } }) { IsBackground = true }.Start();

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
	}
}
