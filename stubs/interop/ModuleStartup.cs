// Stand-in for the C++ runtime's module start-up and unload support (outside code that a mixed
// C++ assembly links in). It holds the members that Module1's start-up code
// (interop/src/Module1.XpsFiles.cs) uses and does not hold, each written from its callers and
// comments there.

namespace ModuleStartup
{
	/// <summary>
	/// Start-up bookkeeping of one load: its first pointer-sized field holds the GCHandle of the
	/// last stage's error message (AllocateMessageHandle, SetMessage).
	/// </summary>
	internal struct LanguageSupport
	{
		internal System.IntPtr messageHandle;
	}

	/// <summary>
	/// Names this module for GetThisModuleHandle.
	/// </summary>
	internal class ThisModule
	{
	}
}

/// <summary>
/// The message holder that LanguageSupport is read as.
/// </summary>
internal struct MessageHolder
{
	internal System.IntPtr messageHandle;
}

internal struct _EXCEPTION_POINTERS
{
	internal System.IntPtr ExceptionRecord;
	internal System.IntPtr ContextRecord;
}

internal enum __enative_startup_state
{
	__uninitialized,
	__initializing,
	__initialized,
}

internal partial class Module1
{
	/// <summary>
	/// The default domain's part has been initialized.
	/// </summary>
	internal static bool defaultDomainInitialized;
	/// <summary>
	/// This domain's part has been initialized.
	/// </summary>
	internal static bool appDomainInitialized;
	/// <summary>
	/// The native runtime was started here, so ExitCallback shuts it down once.
	/// </summary>
	internal static bool nativeRuntimeStarted;
	/// <summary>
	/// Loaded instances of the module; the last one out runs FinalCleanup.
	/// </summary>
	internal static int loadedInstanceCount;
	/// <summary>
	/// The module's exit list: its capacity, and its begin and end as encoded pointers.
	/// </summary>
	internal static uint __exit_list_size;
	internal static unsafe delegate*<void>* __onexitbegin_m;
	internal static unsafe delegate*<void>* __onexitend_m;
	internal static uint __native_dllmain_reason = uint.MaxValue;
	internal static uint __native_vcclrit_reason = uint.MaxValue;
	internal static __enative_startup_state __native_startup_state;

	/// <summary>
	/// The default domain's part runs in the default domain.
	/// </summary>
	internal static bool InDefaultDomain()
	{
		return System.AppDomain.CurrentDomain.IsDefaultAppDomain();
	}

	/// <summary>
	/// Every other domain runs its own part.
	/// </summary>
	internal static bool InOtherDomain()
	{
		return !InDefaultDomain();
	}

	/// <summary>
	/// Initializes the default domain's part and marks the native runtime started.
	/// </summary>
	internal static void InitializeDefaultDomainPart()
	{
		__native_startup_state = __enative_startup_state.__initialized;
		nativeRuntimeStarted = true;
		defaultDomainInitialized = true;
	}

	/// <summary>
	/// The body of InitializeModule: the domain's initialization, its exit lists, and the unload
	/// registration. Each stage sets its own message first, so a failure names it.
	/// </summary>
	internal static unsafe void RunInitializationStages(ModuleStartup.LanguageSupport* languageSupport)
	{
		if (NeedsInitialization()) {
			InitializeDefaultDomain(languageSupport);
		}
		_initatexit_m();
		_initatexit_app_domain();
		appDomainInitialized = true;
		RegisterUnloadEvents(languageSupport);
		unloadRegistered = 1;
	}

	/// <summary>
	/// The final clean-up once no instance is loaded: the module's exit list runs, and the lock
	/// goes with its last reference.
	/// </summary>
	internal static unsafe void FinalCleanup()
	{
		ExitCallback(null);
		while (HasLock()) {
			ReleaseLockReference();
		}
	}

	/// <summary>
	/// Makes the lock object behind lockHandle.
	/// </summary>
	internal static unsafe void CreateLock(object value)
	{
		lockHandle = System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc(value)).ToPointer();
	}

	/// <summary>
	/// The lock object, or null when there is none.
	/// </summary>
	internal static object GetLockObject()
	{
		System.ValueType handle = GetLockHandle();
		return handle == null ? null : ((System.Runtime.InteropServices.GCHandle)handle).Target;
	}

	/// <summary>
	/// Frees the lock object.
	/// </summary>
	internal static unsafe void FreeLock()
	{
		System.ValueType handle = GetLockHandle();
		if (handle != null) {
			((System.Runtime.InteropServices.GCHandle)handle).Free();
			lockHandle = null;
		}
	}

	internal static unsafe void _app_exit_callback()
	{
		RunExitList(ref __onexitbegin_app_domain, ref __onexitend_app_domain);
	}

	internal static unsafe void _exit_callback()
	{
		RunExitList(ref __onexitbegin_m, ref __onexitend_m);
	}

	/// <summary>
	/// Calls the list's encoded entries, last registered first, then frees the list.
	/// </summary>
	static unsafe void RunExitList(ref delegate*<void>* begin, ref delegate*<void>* end)
	{
		if (begin == null) {
			return;
		}
		delegate*<void>* first = (delegate*<void>*)_decode_pointer(begin);
		delegate*<void>* last = (delegate*<void>*)_decode_pointer(end);
		while (--last >= first) {
			delegate*<void> function = (delegate*<void>)_decode_pointer(*last);
			if (function != null) {
				function();
			}
		}
		System.Runtime.InteropServices.Marshal.FreeHGlobal(new System.IntPtr(first));
		begin = null;
		end = null;
	}
}
