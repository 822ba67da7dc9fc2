internal partial class Module1
{
	/// <summary>
	/// FixedAddressValueType keeps each of these statics at one address for as long as it lives.
	/// unloadHandled is the once-only guard for OnDomainUnload: Interlocked.Exchange flips it from
	/// 0 to 1, and only the caller that saw 0 goes on. ResetUnloadHandled puts it back to 0.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static int unloadHandled;

	/// <summary>
	/// In this code the four init-state fields and initFlag are written only by their Reset
	/// methods, which set them back to Uninitialized or false.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static ModuleStartup.Progress.State initStateA;

	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static bool initFlag;

	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static ModuleStartup.Progress.State initStateB;

	/// <summary>
	/// OnDomainUnload acts only while this is non-zero, and ResetUnloadRegistered sets it to 0.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static int unloadRegistered;

	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static ModuleStartup.Progress.State initStateC;

	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static ModuleStartup.Progress.State initStateD;

	/// <summary>
	/// Slot count of the app-domain exit list. _initatexit_app_domain sets it to 32, matching the
	/// 32 pointers it allocates.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static uint __exit_list_size_app_domain;

	/// <summary>
	/// After _initatexit_app_domain, begin and end hold the same address encoded by
	/// _encode_pointer, not a raw pointer, so each must pass through _decode_pointer before it is
	/// dereferenced.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitbegin_app_domain;

	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitend_app_domain;

	/// <summary>
	/// Raw handle value of the lock object. GetLockHandle returns null while this is null instead
	/// of calling GCHandle.FromIntPtr, which throws on zero. AddLockReference sets it to 0 before
	/// CreateLock.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static unsafe void* lockHandle;

	/// <summary>
	/// Reference count for the lock. AddLockReference resets it to 0 when it creates the lock and
	/// adds 1 on every call, and ReleaseLockReference subtracts 1 and calls FreeLock when it
	/// reaches 0.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static int lockCount;

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* _getFiberPtrId();

	/// <summary>
	/// SuppressUnmanagedCodeSecurity on these imports skips the runtime's per-call stack walk for
	/// unmanaged-code permission. The msvcrt and msvcm90 imports use Cdecl, and kernel32 Sleep uses
	/// StdCall.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("msvcrt", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void _amsg_exit(int rterrnum);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void __security_init_cookie();

	[System.Runtime.InteropServices.DllImport("kernel32", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void Sleep(uint dwMilliseconds);

	/// <summary>
	/// InitializeModule passes the text read back by GetMessage to the two-argument overload, with
	/// the caught exception or null as the inner exception.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("msvcm90", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void ThrowModuleLoadException(string errorMessage, System.Exception innerException);

	[System.Runtime.InteropServices.DllImport("msvcm90", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void ThrowModuleLoadException(string errorMessage);

	[System.Runtime.InteropServices.DllImport("msvcm90", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void TerminateModule();

	/// <summary>
	/// CleanupAfterFailure calls this when its own cleanup throws while a load failure is already
	/// being handled, so both exceptions are passed on together.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("msvcm90", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void ThrowNestedModuleLoadException(System.Exception innerException, System.Exception nestedException);

	[System.Runtime.InteropServices.DllImport("msvcm90", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void RegisterModuleUninitializer(System.EventHandler handler);

	[System.Runtime.InteropServices.DllImport("msvcrt", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void _cexit();

	[System.Runtime.InteropServices.DllImport("msvcrt", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* _encode_pointer(void* ptr);

	[System.Runtime.InteropServices.DllImport("msvcrt", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* _decode_pointer(void* ptr);

	[System.Runtime.InteropServices.DllImport("msvcrt", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* _encoded_null();

	[System.Runtime.InteropServices.DllImport("msvcrt", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* exceptionPointers);

	[System.Runtime.InteropServices.DllImport("ltkrnu", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void L_MemorySet(void* pDest, int nValue, uint uCount);

	[System.Runtime.InteropServices.DllImport("msvcrt", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe int vswprintf_s(char* buffer, uint numberOfElements, char* format, sbyte* argptr);

	[System.Runtime.InteropServices.DllImport("msvcrt", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe double modf(double x, double* intptr);

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static bool CanInitialize()
	{
		// The decision goes by cases. A __native_dllmain_reason of uint.MaxValue allows
		// initialization at once. Otherwise any __native_vcclrit_reason other than uint.MaxValue
		// allows it. Failing both, it is allowed only when the dllmain reason is neither 1 nor 0.
		// For example, dllmain reason 1 with vcclrit reason uint.MaxValue gives false, while
		// dllmain reason 2 gives true.
		bool hasDllMainReason = __native_dllmain_reason != uint.MaxValue;
		if (!hasDllMainReason) {
			return true;
		}

		bool hasVcclritReason = __native_vcclrit_reason != uint.MaxValue;
		if (hasVcclritReason) {
			return true;
		}

		return __native_dllmain_reason != 1u && __native_dllmain_reason != 0u;
	}

	/// <summary>
	/// This has the same shape as ExitCallback, a cookie in and an int out, but does no work. The
	/// cookie is ignored and the result is always 0.
	/// </summary>
	internal static unsafe int NoOpCallback(void* cookie)
	{
		return 0;
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static bool NeedsInitialization()
	{
		// && binds tighter than ||, so this is true in the default domain when
		// defaultDomainInitialized is false, or in another domain when appDomainInitialized is
		// false and __native_startup_state still has its default value. After ExitCallback has run
		// with nativeRuntimeStarted set, both flags are false and the state is default again, so
		// either branch can report true once more.
		return InDefaultDomain() && !defaultDomainInitialized || InOtherDomain() && !appDomainInitialized && __native_startup_state == default(__enative_startup_state);
	}

	/// <summary>
	/// Each Reset method puts one shared field back to its starting value: 0, false or
	/// Uninitialized.
	/// </summary>
	internal static void ResetUnloadRegistered()
	{
		unloadRegistered = 0;
	}
	internal static void ResetUnloadHandled()
	{
		unloadHandled = 0;
	}
	internal static void ResetInitFlag()
	{
		initFlag = false;
	}
	internal static void ResetInitStateC()
	{
		initStateC = ModuleStartup.Progress.State.Uninitialized;
	}
	internal static void ResetInitStateB()
	{
		initStateB = ModuleStartup.Progress.State.Uninitialized;
	}
	internal static void ResetInitStateD()
	{
		initStateD = ModuleStartup.Progress.State.Uninitialized;
	}
	internal static void ResetInitStateA()
	{
		initStateA = ModuleStartup.Progress.State.Uninitialized;
	}

	/// <summary>
	/// The message is set before the call so that, if InitializeDefaultDomainPart throws, the load
	/// exception reports this stage.
	/// </summary>
	internal static unsafe void InitializeDefaultDomain(ModuleStartup.LanguageSupport* languageSupport)
	{
		SetMessage((MessageHolder*)languageSupport, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		InitializeDefaultDomainPart();
	}
	[System.Diagnostics.DebuggerStepThrough]
	internal static unsafe void RegisterUnloadEvents(ModuleStartup.LanguageSupport* languageSupport)
	{
		// As in InitializeDefaultDomain, the message is set before the step, so a failure inside
		// RegisterModuleUninitializer is reported with this text. The handler registered is
		// OnDomainUnload.
		SetMessage((MessageHolder*)languageSupport, "The C++ module failed to load during registration for the unload events.\n");
		RegisterModuleUninitializer(new System.EventHandler(OnDomainUnload));
	}
	internal static void CallAppExitCallback()
	{
		// This is the same callback that OnDomainUnload and CleanupAfterFailure invoke, here
		// without touching loadedInstanceCount.
		_app_exit_callback();
	}

	/// <summary>
	/// Flags are cleared after the exit callback runs, and _cexit runs only when
	/// nativeRuntimeStarted is set, so the native runtime shuts down at most once for each time
	/// nativeRuntimeStarted is set.
	/// </summary>
	internal static unsafe int ExitCallback(void* cookie)
	{
		// The exit callback runs first, before any flag is cleared. defaultDomainInitialized is
		// cleared whether or not the native runtime was started.
		_exit_callback();
		defaultDomainInitialized = false;
		if (nativeRuntimeStarted) {
			_cexit();
			// The startup state is reset only on the path where _cexit ran. If
			// nativeRuntimeStarted was false, the startup state is left as it was.
			__native_startup_state = default(__enative_startup_state);
			nativeRuntimeStarted = false;
		}
		appDomainInitialized = false;
		// Returns 0 in every case, like NoOpCallback.
		return 0;
	}

	[System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
	[System.Runtime.ConstrainedExecution.PrePrepareMethod]
	internal static void OnDomainUnload(object source, System.EventArgs arguments)
	{
		// Exchange lets only the first unload notification through, so the exit callback and the
		// decrement of loadedInstanceCount never run twice for one registration.
		if (unloadRegistered != 0 && System.Threading.Interlocked.Exchange(ref unloadHandled, 1) == 0) {
			// loadedInstanceCount counts loaded instances; only the caller that brings it to zero
			// runs the final cleanup in FinalCleanup.
			bool isLast = System.Threading.Interlocked.Decrement(ref loadedInstanceCount) == 0;
			// The exit callback runs before FinalCleanup. With loadedInstanceCount at 1, the
			// decrement gives 0, isLast is true and FinalCleanup follows. At 2 it gives 1, and
			// only the exit callback runs.
			_app_exit_callback();
			if (isLast) {
				FinalCleanup();
			}
		}
	}
	[System.Diagnostics.DebuggerStepThrough]
	[System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
	internal static unsafe void CleanupAfterFailure(ModuleStartup.LanguageSupport* languageSupport, System.Exception innerException)
	{
		// This follows the same steps as the unload path in OnDomainUnload, but without the
		// unloadHandled guard. If the cleanup throws, ThrowNestedModuleLoadException receives both
		// the original load failure and the cleanup failure. The parameterless catch covers thrown
		// objects that are not System.Exception and passes null for the second.
		try {
			bool isLast = System.Threading.Interlocked.Decrement(ref loadedInstanceCount) == 0;
			_app_exit_callback();
			if (isLast) {
				FinalCleanup();
			}
		} catch (System.Exception ex) {
			ThrowNestedModuleLoadException(innerException, ex);
		} catch {
			ThrowNestedModuleLoadException(innerException, null);
		}
	}
	[System.Diagnostics.DebuggerStepThrough]
	[System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
	internal static unsafe void InitializeModule(ModuleStartup.LanguageSupport* languageSupport)
	{
		// Records whether loadedInstanceCount was incremented, so cleanup after a failure
		// decrements it only when this call added to it.
		bool incremented = false;
		// PrepareConstrainedRegions marks the following try as a constrained execution region, so
		// the runtime prepares its catch and finally blocks before entering the try, and running
		// them later needs no JIT compilation.
		System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
		try {
			SetMessage((MessageHolder*)languageSupport, "The C++ module failed to load.\n");
			System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
			// The increment and the flag sit inside a finally block so that a thread abort cannot
			// split them and leave loadedInstanceCount and incremented disagreeing.
			try {
			} finally {
				System.Threading.Interlocked.Increment(ref loadedInstanceCount);
				incremented = true;
			}
			// Every failure from here is rethrown as a module load exception carrying the last
			// message set through languageSupport.
			RunInitializationStages(languageSupport);
		} catch (System.Exception innerException) {
			// Cleanup runs before the load exception is raised, and only when this call did the
			// increment. A failure in the SetMessage call before the finally block leaves the
			// count untouched.
			if (incremented) {
				CleanupAfterFailure(languageSupport, innerException);
			}
			ThrowModuleLoadException(GetMessage((MessageHolder*)languageSupport), innerException);
		} catch {
			// This branch handles thrown objects that are not System.Exception, so null goes where
			// an inner exception would.
			if (incremented) {
				CleanupAfterFailure(languageSupport, null);
			}
			ThrowModuleLoadException(GetMessage((MessageHolder*)languageSupport), null);
		}
	}

	internal static unsafe ModuleStartup.LanguageSupport* ConstructLanguageSupport(ModuleStartup.LanguageSupport* languageSupport)
	{
		// This allocates the message handle in the first slot of the LanguageSupport memory. It
		// must run before SetMessage or GetMessage, and DestructLanguageSupport frees the handle.
		// The same pointer is returned.
		AllocateMessageHandle((MessageHolder*)languageSupport);
		return languageSupport;
	}
	internal static unsafe void DestructLanguageSupport(ModuleStartup.LanguageSupport* languageSupport)
	{
		FreeMessageHandle((MessageHolder*)languageSupport);
	}
	[System.Diagnostics.DebuggerStepThrough]
	internal static unsafe MessageHolder* AllocateMessageHandle(MessageHolder* holder)
	{
		// The handle starts with a null target and is filled later by SetMessage. The whole handle
		// value is stored in the first pointer-sized slot of holder, so FreeMessageHandle,
		// SetMessage and GetMessage must read it back the same way.
		*(System.IntPtr*)holder = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
		return holder;
	}
	[System.Diagnostics.DebuggerStepThrough]
	internal static unsafe void FreeMessageHandle(MessageHolder* holder)
	{
		// After a first call the slot holds zero, and converting IntPtr.Zero to a GCHandle throws
		// InvalidOperationException, so a second call fails here. SetMessage and GetMessage fail
		// the same way after a free.
		System.IntPtr intPtr = *(System.IntPtr*)holder;
		System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
		// The slot is zeroed after Free so that a stale handle value is not left in holder.
		handle.Free();
		*(System.IntPtr*)holder = System.IntPtr.Zero;
	}
	[System.Diagnostics.DebuggerStepThrough]
	internal static unsafe MessageHolder* SetMessage(MessageHolder* holder, string message)
	{
		// Each call replaces the handle's Target, so only the newest string is kept.
		// GCHandle.Alloc(null) makes a Normal handle, so the string stays reachable while it is
		// the target.
		System.IntPtr intPtr = *(System.IntPtr*)holder;
		System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
		handle.Target = message;
		return holder;
	}
	internal static unsafe string GetMessage(MessageHolder* holder)
	{
		// Returns null if no SetMessage has run since AllocateMessageHandle, because the handle
		// starts with a null target.
		System.IntPtr intPtr = *(System.IntPtr*)holder;
		System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
		return (string)handle.Target;
	}
	[System.Diagnostics.DebuggerStepThrough]
	internal static unsafe System.ValueType GetLockHandle()
	{
		// GCHandle.FromIntPtr throws on zero, so a null lockHandle returns null instead. The
		// handle is returned boxed as a ValueType so that null can stand for no lock.
		if (lockHandle != null) {
			System.IntPtr intPtr = new System.IntPtr(lockHandle);
			return System.Runtime.InteropServices.GCHandle.FromIntPtr(intPtr);
		}

		return null;
	}
	[System.Diagnostics.DebuggerStepThrough]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static bool HasLock()
	{
		return GetLockObject() != null;
	}
	[System.Diagnostics.DebuggerStepThrough]
	internal static unsafe void AddLockReference()
	{
		// The first reference creates the lock object through CreateLock and resets the count; each
		// later call only adds to the count.
		if (!HasLock()) {
			object value = new object();
			lockHandle = (void*)0;
			CreateLock(value);
			lockCount = 0;
		}

		// This runs on every call, including the one that created the lock. The first call leaves
		// lockCount at 1 and the second at 2.
		lockCount++;
	}
	[System.Diagnostics.DebuggerStepThrough]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static bool EnsureLock()
	{
		// Each call adds one reference even when the lock could not be created. The result reports
		// whether the lock exists now.
		AddLockReference();
		return HasLock();
	}
	[System.Diagnostics.DebuggerStepThrough]
	internal static void ReleaseLockReference()
	{
		// Calls must be balanced with AddLockReference; FreeLock runs once the count falls to
		// zero.
		lockCount--;
		// Example: after two AddLockReference calls the count is 2. The first release gives 1, and
		// the second gives 0 and frees the lock. A release at 0 gives -1, which is not 0, so
		// FreeLock is not called.
		if (lockCount == 0) {
			FreeLock();
		}
	}

	[System.Diagnostics.DebuggerStepThrough]
	internal static unsafe int _initatexit_m()
	{
		int result = 0;
		// The module-level exit list is allocated only when EnsureLock reports a lock, and the
		// result is then 1, otherwise 0. AllocHGlobal throws OutOfMemoryException rather than
		// returning zero when memory is short.
		if (EnsureLock()) {
			// The buffer holds 32 function pointers of this process's size, matching the list size
			// of 32 that follows.
			System.IntPtr intPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(32 * sizeof(void*));
			// In a 64-bit process the buffer is 256 bytes, and in a 32-bit one 128. Begin and end
			// store the _encode_pointer result, not the raw address, and start out equal.
			void* value = _encode_pointer(intPtr.ToPointer());
			__onexitbegin_m = (delegate*<void>*)value;
			__onexitend_m = __onexitbegin_m;
			__exit_list_size = 32u;
			result = 1;
		}

		return result;
	}
	[System.Diagnostics.DebuggerStepThrough]
	internal static unsafe int _initatexit_app_domain()
	{
		// These are the same steps as in _initatexit_m, for the app-domain list. Here the result
		// is 1 whether or not EnsureLock reports a lock, and without one the list fields keep
		// their earlier values.
		if (EnsureLock()) {
			System.IntPtr intPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(32 * sizeof(void*));
			void* value = _encode_pointer(intPtr.ToPointer());
			__onexitbegin_app_domain = (delegate*<void>*)value;
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32u;
		}

		return 1;
	}
	[System.Diagnostics.DebuggerStepThrough]
	internal static System.ModuleHandle GetThisModuleHandle()
	{
		// This is the module that defines ModuleStartup.ThisModule. ResolveFunctionPointer
		// resolves its method tokens against it.
		return typeof(ModuleStartup.ThisModule).Module.ModuleHandle;
	}
	[System.Diagnostics.DebuggerStepThrough]
	internal static unsafe delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
	{
		System.IntPtr functionPointer;
		System.RuntimeMethodHandle methodHandle;
		System.ModuleHandle moduleHandle = GetThisModuleHandle();
		// The pointer is never called. Its value is read as an int metadata token and resolved
		// against this module, and GetFunctionPointer then gives that method's native entry point.
		// Only the low 32 bits of the pointer value survive the cast.
		methodHandle = moduleHandle.ResolveMethodHandle((int)(void*)methodToken);
		functionPointer = methodHandle.GetFunctionPointer();
		return (delegate*<void*>)functionPointer.ToPointer();
	}

	/// <summary>
	/// Returns -13 for a null file, -9 if the job cannot be started or fails in the worker thread,
	/// and otherwise 1.
	/// </summary>
	static internal unsafe int XpsInteropGetPageInfo(char* pszFile, int nPageNumber, int* pnWidth, int* pnHeight, int* pnTotalPages)
	{
		System.Threading.Thread thdXpsParse = null;

		XpsInfo info = null;
		System.Threading.ThreadStart threadStart = null;

		int result;
		try {
			if (pszFile == null) {
				result = -13;
				return result;
			} else {
				// The constructor stores the three output pointers in XpsInfo's static fields.
				// Every input and output reaches XpsInfo.Run through statics, which are set here
				// before the thread starts.
				info = new XpsInfo(pnWidth, pnHeight, pnTotalPages);

				XpsInfo.m_pszFile = new string(pszFile); // native code garanties a zero terminated string
				XpsInfo.m_pageNumber = nPageNumber;

				threadStart = new System.Threading.ThreadStart(XpsInfo.Run);
				thdXpsParse = new System.Threading.Thread(threadStart);
				// WPF objects such as FixedPage require an STA thread, so the work runs on a new
				// STA thread rather than on the caller's thread.
				thdXpsParse.SetApartmentState(System.Threading.ApartmentState.STA);

				thdXpsParse.Start();
				// Join blocks until Run finishes, so m_succeeded and the values written through
				// the output pointers are final when read below.
				thdXpsParse.Join();
				// A page number of 0 or past the last page still counts as success. Run writes
				// *pnTotalPages but leaves width and height unchanged, and this returns 1.
				if (!XpsInfo.m_succeeded) {
					result = -9;
					return result;
				}
			}
		} catch (System.Exception) {
			result = -9;
			return result;
		}

		result = 1;
		return result;
	}

	/// <summary>
	/// Returns -9 if setup or the worker thread fails and 1 otherwise. nBitsPerPixel is not passed
	/// on to the worker.
	/// </summary>
	static internal unsafe int XpsInteropGetXpsPage(char* pszFile, char* pszTempFileName, int nPageNumber, int nBitsPerPixel, double xResFactor, double yResFactor)
	{
		System.Threading.Thread thdXpsParse = null;

		System.Threading.ThreadStart threadStart = null;

		int result;
		try {
			// XpsLoad gets all its inputs through static fields before the STA worker starts. Each
			// string is copied out of its native buffer here.
			XpsLoad.m_pszTempFileName = new string(pszTempFileName); // native code garanties a zero terminated string
			XpsLoad.m_pszFile = new string(pszFile); // native code garanties a zero terminated string
			XpsLoad.m_XResFactor = xResFactor;
			XpsLoad.m_YResFactor = yResFactor;
			XpsLoad.m_pageNumber = nPageNumber;

			threadStart = new System.Threading.ThreadStart(XpsLoad.Run);
			thdXpsParse = new System.Threading.Thread(threadStart);
			thdXpsParse.SetApartmentState(System.Threading.ApartmentState.STA);

			thdXpsParse.Start();
			thdXpsParse.Join();
			if (!XpsLoad.m_succeeded) {
				result = -9;
				return result;
			}
		} catch (System.Exception) {
			result = -9;
			return result;
		}

		result = 1;
		return result;
	}

	internal static void WriteStream(System.IO.Stream stream, string resFile)
	{
		System.IO.FileStream fileStream = null;
		byte[] bytes = null;

		// The FileStream is opened before the try. If opening throws, for example when resFile
		// does not exist, there is nothing to close and the exception reaches the caller.
		fileStream = new System.IO.FileStream(resFile, System.IO.FileMode.Open, System.IO.FileAccess.Read);

		bytes = new byte[1024];

		// Copy the contents of the file into the stream
		int i = 0;
		try {
			// Read returns 0 at end of file. Example: a 2500-byte file is copied in pieces of
			// 1024, 1024 and 452 bytes, and the fourth Read returns 0. The target stream is left
			// open for the caller.
			while (true) {
				i = fileStream.Read(bytes, 0, 1024);
				if (i <= 0) {
					break;
				}
				stream.Write(bytes, 0, i);
			}
		} finally {
			fileStream.Close();
		}
	}

	/// <summary>
	/// Returns -5 on a setup, thread or worker failure and 1 otherwise.
	/// </summary>
	static internal unsafe int XpsInteropSaveXpsJpgPage(char* pszFile, char* pszImageFile, int imageWidth, int imageHeight, int xDPI, int yDPI, int bUseImageDPI)
	{
		System.Threading.Thread thdXpsSaveJpg = null;

		System.Threading.ThreadStart threadStart = null;

		int result;
		try {
			XpsSaveJpgPage.m_fileName = new string(pszFile);
			XpsSaveJpgPage.m_imageFile = new string(pszImageFile);
			XpsSaveJpgPage.m_imageWidth = imageWidth;
			XpsSaveJpgPage.m_imageHeight = imageHeight;
			XpsSaveJpgPage.m_xDPI = xDPI;
			XpsSaveJpgPage.m_yDPI = yDPI;
			XpsSaveJpgPage.m_bUseImageDPI = bUseImageDPI;

			threadStart = new System.Threading.ThreadStart(XpsSaveJpgPage.Run);
			thdXpsSaveJpg = new System.Threading.Thread(threadStart);
			thdXpsSaveJpg.SetApartmentState(System.Threading.ApartmentState.STA);

			thdXpsSaveJpg.Start();
			thdXpsSaveJpg.Join();
			if (!XpsSaveJpgPage.m_succeeded) {
				result = -5;
				return result;
			}

		} catch (System.Exception) {
			result = -5;
			return result;
		}

		result = 1;
		return result;
	}

	/// <summary>
	/// Returns -5 on a setup, thread or worker failure and 1 otherwise. The inputs reach
	/// SaveXpsPngPage.Run through its static fields, and the worker runs on an STA thread that this
	/// call joins.
	/// </summary>
	static internal unsafe int XpsInteropSaveXpsPngPage(char* pszFile, char* pszImageFile, int imageWidth, int imageHeight, int xDPI, int yDPI, int bUseImageDPI)
	{
		System.Threading.Thread thdSaveXpsPngPage = null;

		System.Threading.ThreadStart threadStart = null;

		int result;
		try {
			SaveXpsPngPage.m_fileName = new string(pszFile);
			SaveXpsPngPage.m_imageFile = new string(pszImageFile);
			SaveXpsPngPage.m_imageWidth = imageWidth;
			SaveXpsPngPage.m_imageHeight = imageHeight;
			SaveXpsPngPage.m_xDPI = xDPI;
			SaveXpsPngPage.m_yDPI = yDPI;
			SaveXpsPngPage.m_bUseImageDPI = bUseImageDPI;

			threadStart = new System.Threading.ThreadStart(SaveXpsPngPage.Run);
			thdSaveXpsPngPage = new System.Threading.Thread(threadStart);
			thdSaveXpsPngPage.SetApartmentState(System.Threading.ApartmentState.STA);

			thdSaveXpsPngPage.Start();
			thdSaveXpsPngPage.Join();
			if (!SaveXpsPngPage.m_succeeded) {
				result = -5;
				return result;
			}

		} catch (System.Exception) {
			result = -5;
			return result;
		}

		result = 1;
		return result;
	}

	/// <summary>
	/// Returns 0 on any failure and 1 on success, unlike the negative codes of the other entry
	/// points. The file name and page index reach RemoveXpsPage.Run through its statics.
	/// </summary>
	static internal unsafe int RemovePagesFromXpsFile(char* pszFile, int pageToRemove)
	{
		System.Threading.Thread thdRemoveXPSPage = null;

		System.Threading.ThreadStart threadStart = null;

		int result;
		try {
			RemoveXpsPage.m_FileName = new string(pszFile);
			RemoveXpsPage.m_pageToRemove = pageToRemove;

			threadStart = new System.Threading.ThreadStart(RemoveXpsPage.Run);
			thdRemoveXPSPage = new System.Threading.Thread(threadStart);
			thdRemoveXPSPage.SetApartmentState(System.Threading.ApartmentState.STA);

			thdRemoveXPSPage.Start();
			thdRemoveXPSPage.Join();
			if (!RemoveXpsPage.m_succeeded) {
				result = 0;
				return result;
			}
		} catch (System.Exception) {
			result = 0;
			return result;
		}

		result = 1;
		return result;
	}

	static internal unsafe int CreateXPSStreamPages(char* targetDocument, char* leadDocument, char* origDocument, int pageNumber)
	{
		System.Threading.Thread thdCreateXPSpages = null;

		System.Threading.ThreadStart threadStart = null;

		int result;
		try {
			// The native pointers are handed over as they are, not copied into strings. The
			// caller's buffers stay in place until CreateXPSpages.Run ends because Join holds this
			// call until then. Returns -5 on failure and 1 on success.
			CreateXPSpages.m_targetDocument = targetDocument;
			CreateXPSpages.m_leadDocument = leadDocument;
			CreateXPSpages.m_origDocument = origDocument;
			CreateXPSpages.m_pageNumber = pageNumber;

			threadStart = new System.Threading.ThreadStart(CreateXPSpages.Run);
			thdCreateXPSpages = new System.Threading.Thread(threadStart);
			thdCreateXPSpages.SetApartmentState(System.Threading.ApartmentState.STA);

			thdCreateXPSpages.Start();
			thdCreateXPSpages.Join();
			if (!CreateXPSpages.m_succeeded) {
				result = -5;
				return result;
			}

		} catch (System.Exception) {
			result = -5;
			return result;
		}

		result = 1;
		return result;
	}

	static internal unsafe int GetXpsFixedPage(ref System.Windows.Documents.FixedPage fixedPage, System.Windows.Documents.PageContent pageContent)
	{
		int result;
		try {
			// GetPageRoot(false) returns the page already loaded, if there is one, instead of
			// reloading it. fixedPage is assigned before layout, so after a -5 from Measure or
			// Arrange the page is still in the caller's variable.
			fixedPage = pageContent.GetPageRoot(false);

			double w = fixedPage.Width;
			double h = fixedPage.Height;

			fixedPage.Width = w;
			fixedPage.Height = h;

			// Measure and Arrange at the page's own Width and Height lay the page out, so it has
			// its size and arranged content when AddXpsFixedPage writes it.
			fixedPage.Measure(new System.Windows.Size(w, h));
			fixedPage.Arrange(new System.Windows.Rect(new System.Windows.Point(), new System.Windows.Size(w, h)));

		} catch (System.Exception) {
			result = -5;
			return result;
		}

		result = 1;
		return result;
	}

	static internal int AddXpsFixedPage(System.Windows.Documents.FixedPage fixedPage, System.Windows.Documents.Serialization.SerializerWriterCollator collator)
	{
		System.Windows.Media.ContainerVisual container = null;
		System.Printing.PrintTicket pt = null;

		int result;
		try {
			// A Visual can have only one parent. Adding a page that already belongs to another
			// visual throws ArgumentException, and this returns -5.
			container = new System.Windows.Media.ContainerVisual();
			container.Children.Add(fixedPage);

			pt = new System.Printing.PrintTicket();
			// The print ticket's media size is the page's own size, so each written page keeps its
			// dimensions. The container and its ticket are written together as one page.
			pt.PageMediaSize = new System.Printing.PageMediaSize(fixedPage.Width, fixedPage.Height);

			collator.Write(container, pt);

		} catch (System.Exception) {
			result = -5;
			return result;
		}

		result = 1;
		return result;
	}

	/// <summary>
	/// Returns -5 on failure and 1 on success. This overload takes no page number and hands the
	/// three native pointers to AppendXpsPage.Run, and Join keeps them valid until the worker ends.
	/// </summary>
	static internal unsafe int CreateXPSStreamPages(char* targetDocument, char* leadDocument, char* sourceDocument)
	{
		System.Threading.Thread thdAppendXPSpages = null;

		System.Threading.ThreadStart threadStart = null;

		int result;
		try {
			AppendXpsPage.m_targetDocument = targetDocument;
			AppendXpsPage.m_leadDocument = leadDocument;
			AppendXpsPage.m_sourceDocument = sourceDocument;

			threadStart = new System.Threading.ThreadStart(AppendXpsPage.Run);
			thdAppendXPSpages = new System.Threading.Thread(threadStart);
			thdAppendXPSpages.SetApartmentState(System.Threading.ApartmentState.STA);

			thdAppendXPSpages.Start();
			thdAppendXPSpages.Join();
			if (!AppendXpsPage.m_succeeded) {
				result = -5;
				return result;
			}

		} catch (System.Exception) {
			result = -5;
			return result;
		}

		result = 1;
		return result;
	}

	internal static void AddXPSDocuments(string mergedDocument, System.Windows.Documents.FixedDocumentSequence seqNew)
	{
		System.Windows.Xps.Packaging.XpsDocument xpsDoc = null;
		System.Windows.Documents.FixedDocumentSequence fixedDocSeq = null;
		System.Collections.Generic.IEnumerator<System.Windows.Documents.DocumentReference> xpsDocRefEnumerator = null;
		System.Windows.Documents.DocumentReference xpsDocRef = null;
		System.Windows.Documents.DocumentReference newDocRef = null;

		// If mergedDocument does not exist, seqNew is left unchanged and no error is raised.
		if (System.IO.File.Exists(mergedDocument)) {
			xpsDoc = new System.Windows.Xps.Packaging.XpsDocument(mergedDocument, System.IO.FileAccess.Read);
			try {
				fixedDocSeq = xpsDoc.GetFixedDocumentSequence();

				xpsDocRefEnumerator = fixedDocSeq.References.GetEnumerator();
				while (xpsDocRefEnumerator.MoveNext()) {
					xpsDocRef = xpsDocRefEnumerator.Current;

					// Each reference is rebuilt rather than added as it is. BaseUri is copied
					// along with Source so the new reference resolves the same document as in the
					// merged file.
					newDocRef = new System.Windows.Documents.DocumentReference();

					((System.Windows.Markup.IUriContext)newDocRef).BaseUri = ((System.Windows.Markup.IUriContext)xpsDocRef).BaseUri;
					newDocRef.Source = xpsDocRef.Source;

					seqNew.References.Add(newDocRef);

				}
			}

			finally {
				if (xpsDocRefEnumerator != null) {
					xpsDocRefEnumerator.Dispose();
				}
				// The document is closed even when reading it fails, so the file is not left open.
				xpsDoc.Close();
			}
		}
	}

	/// <summary>
	/// Writes the original document's pages into the collator with the lead document's pages
	/// placed at pageNumber (1-based) among them; a page number past the original's last page
	/// puts the lead pages at the end. Stops at the first page that fails and returns its code.
	/// </summary>
	internal static unsafe int AddXPSDocument(char* leadDocument, char* origDocument, int pageNumber, System.Windows.Documents.Serialization.SerializerWriterCollator collator)
	{
		System.Windows.Xps.Packaging.XpsDocument leadDoc = new System.Windows.Xps.Packaging.XpsDocument(new string(leadDocument), System.IO.FileAccess.Read);
		System.Windows.Xps.Packaging.XpsDocument origDoc = new System.Windows.Xps.Packaging.XpsDocument(new string(origDocument), System.IO.FileAccess.Read);
		try {
			System.Collections.Generic.List<System.Windows.Documents.PageContent> pages = GetPageContents(origDoc);
			// Clamping keeps the index in the range 0 to Count. With 5 original pages, pageNumber
			// 1 gives 0 (lead pages first), 3 gives 2, 0 or -4 gives 0, and 9 gives 5 (the end).
			int index = System.Math.Min(System.Math.Max(pageNumber - 1, 0), pages.Count);
			pages.InsertRange(index, GetPageContents(leadDoc));

			// One variable serves every page, and GetXpsFixedPage overwrites it through ref before
			// each write.
			System.Windows.Documents.FixedPage fixedPage = null;
			foreach (System.Windows.Documents.PageContent pageContent in pages) {
				int result = GetXpsFixedPage(ref fixedPage, pageContent);
				if (result == 1) {
					result = AddXpsFixedPage(fixedPage, collator);
				}
				// Any code other than 1, such as -5, ends the loop. Pages already written stay in
				// the collator, and the finally block still closes both documents.
				if (result != 1) {
					return result;
				}
			}
		} finally {
			leadDoc.Close();
			origDoc.Close();
		}

		return 1;
	}

	/// <summary>
	/// The pages of every document in the file's sequence, in order.
	/// </summary>
	internal static System.Collections.Generic.List<System.Windows.Documents.PageContent> GetPageContents(System.Windows.Xps.Packaging.XpsDocument xpsDoc)
	{
		System.Collections.Generic.List<System.Windows.Documents.PageContent> pages = new System.Collections.Generic.List<System.Windows.Documents.PageContent>();
		// GetDocument(false) loads each referenced document. A sequence with no references gives
		// an empty list.
		foreach (System.Windows.Documents.DocumentReference docRef in xpsDoc.GetFixedDocumentSequence().References) {
			pages.AddRange(docRef.GetDocument(false).Pages);
		}

		return pages;
	}

	/// <summary>
	/// The fixed page markup that shows the image over the whole page. The page size follows
	/// SaveXpsPngPage: the image's physical size in 96-DPI units when its DPI is used, otherwise
	/// one unit per pixel.
	/// </summary>
	internal static void WritePageContent(System.Xml.XmlWriter xmlWriter, System.Windows.Xps.Packaging.XpsImage image, int imageWidth, int imageHeight, int xDPI, int yDPI, int bUseImageDPI)
	{
		System.Globalization.CultureInfo invariant = System.Globalization.CultureInfo.InvariantCulture;
		double width = imageWidth;
		double height = imageHeight;
		// Example: 1200 by 600 pixels at 300 DPI gives a 384 by 192 page when bUseImageDPI is
		// non-zero, and a 1200 by 600 page when it is 0.
		if (0 != bUseImageDPI) {
			width = (imageWidth / (double)xDPI) * 96.0;
			height = (imageHeight / (double)yDPI) * 96.0;
		}
		// Invariant culture keeps '.' as the decimal separator in the markup whatever the thread
		// culture, so 37.5 is written and not 37,5.
		string w = width.ToString(invariant);
		string h = height.ToString(invariant);

		xmlWriter.WriteStartElement("FixedPage", "http://schemas.microsoft.com/xps/2005/06");
		xmlWriter.WriteAttributeString("Width", w);
		xmlWriter.WriteAttributeString("Height", h);
		// The reserved xml prefix turns this attribute into xml:lang, with the value und.
		xmlWriter.WriteAttributeString("xml", "lang", null, "und");
		xmlWriter.WriteStartElement("Path");
		// This draws a closed rectangle over the whole page. For a 384 by 192 page the data is M
		// 0,0 L 384,0 384,192 0,192 Z.
		xmlWriter.WriteAttributeString("Data", "M 0,0 L " + w + ",0 " + w + "," + h + " 0," + h + " Z");
		xmlWriter.WriteStartElement("Path.Fill");
		xmlWriter.WriteStartElement("ImageBrush");
		xmlWriter.WriteAttributeString("ImageSource", image.Uri.ToString());
		// The image's own size in 96-DPI units, at the DPI the caller gives for it.
		xmlWriter.WriteAttributeString("Viewbox", "0,0," + (imageWidth * 96.0 / xDPI).ToString(invariant) + "," + (imageHeight * 96.0 / yDPI).ToString(invariant));
		// Absolute units make Viewbox and Viewport page coordinates rather than fractions of the
		// brush. The Viewbox always uses the DPI, so with bUseImageDPI at 0 the example image has
		// a 384 by 192 Viewbox drawn into a 1200 by 600 Viewport, a scale of 3.125.
		xmlWriter.WriteAttributeString("ViewboxUnits", "Absolute");
		xmlWriter.WriteAttributeString("Viewport", "0,0," + w + "," + h);
		xmlWriter.WriteAttributeString("ViewportUnits", "Absolute");
		// The four end calls close ImageBrush, Path.Fill, Path and FixedPage in that order. The
		// writer itself is left open for the caller.
		xmlWriter.WriteEndElement();
		xmlWriter.WriteEndElement();
		xmlWriter.WriteEndElement();
		xmlWriter.WriteEndElement();
	}

	internal static unsafe void MemorySet(char* dest, int c, uint count)
	{
		// count is passed through unchanged and is not multiplied by sizeof(char).
		L_MemorySet(dest, c, count);
	}
}
