/*
 * Binds the native Zendeto_VR_Plugin library through P/Invoke and offers thin instance methods for
 * connecting, setting metrics, loading internal metrics and pinging. The constructor registers a
 * managed callback with the native side, so native messages reach the logger as warnings. The
 * wrapper methods throw away the int results that the native calls return.
 */
using System.Runtime.InteropServices;
using System;
using System.Text;
using Zendeto.Log;

namespace Zendeto
{
	internal class NativeWrapper
	{
		private const string dllName = "Zendeto_VR_Plugin";
		// -- Import dll Methods for Unity calls

		[DllImport(dllName)]
		private static extern void zendetoSetDebugFunction(IntPtr fp);

		[DllImport(dllName)]
		private static extern int zendetoTest();

		/// <summary>
		/// String arguments to this import and to the imports that follow are marshalled as ANSI
		/// strings.
		/// </summary>
		[DllImport (dllName, CharSet = CharSet.Ansi)]
		private static extern int zendetoConnect (string app_id,string app_secret);

		[DllImport(dllName,CharSet = CharSet.Ansi)]
		private static extern int zendetoPing();

		[DllImport(dllName,CharSet = CharSet.Ansi)]
		private static extern int zendetoGetLastError(StringBuilder description);

		[DllImport(dllName,CharSet = CharSet.Ansi)]
		private static extern int zendetoSetMetric(string metricKey,string metricValue);

		[DllImport(dllName,CharSet = CharSet.Ansi)]
		private static extern int zendetoGetMetric(string metricKey,StringBuilder metricValue);

		[DllImport(dllName,CharSet = CharSet.Ansi)]
		private static extern int zendetoSetInternalMetrics();

		/// <summary>
		/// Cdecl gives the function pointer passed to zendetoSetDebugFunction that calling
		/// convention.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate void DebugFunction(string str);

		// keeps the callback alive while the native side holds its pointer
		private static DebugFunction debugCallback;

		static void LogFromNativePlugin(string message){
			Logger.Instance.Log (Logger.Type.WARNING, message);
		}
		
		public NativeWrapper(){
			// The delegate is stored in the static field before its pointer goes to native code.
			// Each new NativeWrapper replaces the stored callback.
			debugCallback = new DebugFunction(LogFromNativePlugin);
			zendetoSetDebugFunction (Marshal.GetFunctionPointerForDelegate(debugCallback));
		}

		public void Connect(string app_id, string app_secret){
			zendetoConnect (app_id, app_secret);
		}

		public void SetMetric(string key, string value){
			zendetoSetMetric (key, value);
		}

		public void SetInternalMetrics(){
			zendetoSetInternalMetrics ();
		}

		public void Ping(){
			zendetoPing ();
		}
	}
}
