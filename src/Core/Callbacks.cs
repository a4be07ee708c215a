// The foreign side of the callback interfaces (CoreListener, RabbitLanguageModel, SecretStore):
// their handle converters, the vtables the library calls them through, and the Core object.

using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace FenteLix.Core;

internal class FfiConverterTypeCoreListener : FfiConverter<CoreListener, ulong> {
    public static FfiConverterTypeCoreListener INSTANCE = new FfiConverterTypeCoreListener();

    public ConcurrentHandleMap<CoreListener> handleMap = new ConcurrentHandleMap<CoreListener>();

    /// <summary>
    /// Each call inserts a fresh entry and returns its handle, so lowering the same listener twice
    /// gives two handles. An entry leaves the map only when the native side calls the free entry
    /// registered by UniffiCallbackInterfaceCoreListener.
    /// </summary>
    public override ulong Lower(CoreListener value) => handleMap.Insert(value);

    /// <summary>
    /// Lift only looks the handle up and leaves the entry in place. A handle that was never
    /// inserted, or was already freed, throws InternalException.
    /// </summary>
    public override CoreListener Lift(ulong value) {
        if (handleMap.TryGet(value, out var result)) {
            return result;
        }
        throw new InternalException($"No callback in handlemap '{value}'");
    }

    public override CoreListener Read(BigEndianStream stream) => Lift(stream.ReadULong());
    /// <summary>
    /// A lowered listener is always the 8-byte handle that Write emits.
    /// </summary>
    public override int AllocationSize(CoreListener value) => 8;
    public override void Write(CoreListener value, BigEndianStream stream) => stream.WriteULong(Lower(value));
}

/// <summary>
/// SecretStoreImpl instances pass a cloned native reference; any other store is kept in handleMap
/// and passed as its (odd) handle.
/// </summary>
internal class FfiConverterTypeSecretStore : FfiConverter<SecretStore, ulong> {
    public static FfiConverterTypeSecretStore INSTANCE = new FfiConverterTypeSecretStore();

    public ConcurrentHandleMap<SecretStore> handleMap = new ConcurrentHandleMap<SecretStore>();

    /// <summary>
    /// The two ways of lowering a store are told apart again in Lift by the low bit of the value.
    /// </summary>
    public override ulong Lower(SecretStore value) {
        if (value is SecretStoreImpl impl) {
            // The value returned is the pointer that CallWithPointer hands its lambda. The impl's
            // call counter covers only the time spent getting it.
            return impl.CallWithPointer(thisPtr => thisPtr);
        }
        return handleMap.Insert(value);
    }

    public override SecretStore Lift(ulong value) {
        // An even value is treated as a native pointer and wrapped in a new SecretStoreImpl. This
        // depends on native pointers having the low bit clear and on map handles having it set.
        if ((value & 1UL) == 0) {
            return new SecretStoreImpl(value);
        }
        if (handleMap.TryGet(value, out var result)) {
            return result;
        }
        throw new InternalException($"No callback in handlemap '{value}'");
    }

    public override SecretStore Read(BigEndianStream stream) => Lift(stream.ReadULong());
    public override int AllocationSize(SecretStore value) => 8;
    public override void Write(SecretStore value, BigEndianStream stream) => stream.WriteULong(Lower(value));
}

/// <summary>Shared by the three vtables: status reporting and the out-return slot.</summary>
static class UniffiCallbackHelpers {
    /// <summary>
    /// Runs one callback body. No exception may cross into native code: a declared error goes back
    /// as code 1 with its lowered buffer, anything else as code 2 with its message.
    /// </summary>
    public static void Run(ref UniffiRustCallStatus status, System.Action body) {
        // On success the status is left untouched, so it keeps whatever code the caller put there.
        try {
            body();
        } catch (SecretException e) {
            status.code = UniffiRustCallStatus.UNIFFI_CALL_ERROR;
            status.error_buf = FfiConverterTypeSecretError.INSTANCE.Lower(e);
        } catch (Exception e) {
            status.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
            // Lowering the message can itself throw. The nested catch then leaves an empty buffer,
            // so the exception still stays on this side.
            try {
                status.error_buf = FfiConverterString.INSTANCE.Lower(e.ToString());
            } catch {
                status.error_buf = default;
            }
        }
    }

    public static void Return(IntPtr uniffiOutReturn, RustBuffer value) {
        // The slot is memory the native caller provides. Passing false means nothing already there
        // is freed before the buffer is copied in.
        Marshal.StructureToPtr(value, uniffiOutReturn, false);
    }

    /// <summary>Copies the table to memory that lives as long as the process.</summary>
    public static IntPtr Pin<T>(T vtable) where T : struct {
        // Each call makes a new block, and the Register flags keep this to one block per
        // interface.
        var ptr = Marshal.AllocHGlobal(Marshal.SizeOf<T>());
        Marshal.StructureToPtr(vtable, ptr, false);
        return ptr;
    }
}

static class UniffiCallbackInterfaceCoreListener {
    /// <summary>
    /// This flag starts at 0. The Interlocked.Exchange in Register lets exactly one caller see 0
    /// and build the table.
    /// </summary>
    private static int _registered;

    // The delegates stay referenced here for the life of the process; the library holds their pointers.
    static _UniFFILib.UniffiCallbackInterfaceFree _free = (ulong handle) => {
        // After removal, Lift or Get with this handle no longer finds the listener.
        FfiConverterTypeCoreListener.INSTANCE.handleMap.Remove(handle);
    };
    static _UniFFILib.UniffiCallbackInterfaceClone _clone = (ulong handle) => {
        // The clone gets its own map entry for the same listener. Each native copy can then be
        // freed on its own without removing the other copy's entry.
        var listener = FfiConverterTypeCoreListener.INSTANCE.handleMap.Get(handle);
        return FfiConverterTypeCoreListener.INSTANCE.handleMap.Insert(listener);
    };
    static _UniFFILib.UniffiCallbackInterfaceCoreListenerMethod0 _onState =
        (ulong handle, RustBuffer state, IntPtr uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err) => {
            // Any exception, including one from looking up the handle or lifting the state buffer,
            // is turned into an error status by Run instead of reaching native code.
            UniffiCallbackHelpers.Run(ref _uniffi_out_err, () => {
                var listener = FfiConverterTypeCoreListener.INSTANCE.handleMap.Get(handle);
                listener.OnState(FfiConverterTypeState.INSTANCE.Lift(state));
            });
        };

    /// <summary>Safe to call more than once and from inside _UniFFILib's static constructor.</summary>
    public static void Register() {
        // The flag is set before the table is built. A second or re-entrant caller therefore
        // returns at once, even while the first caller is still registering.
        if (Interlocked.Exchange(ref _registered, 1) == 1) {
            return;
        }
        var vtable = new _UniFFILib.UniffiVTableCallbackInterfaceCoreListener {
            uniffiFree = Marshal.GetFunctionPointerForDelegate(_free),
            uniffiClone = Marshal.GetFunctionPointerForDelegate(_clone),
            onState = Marshal.GetFunctionPointerForDelegate(_onState),
        };
        // The native side receives only the pinned copy's address. The table itself holds function
        // pointers to the static delegate fields above.
        _UniFFILib.uniffi_fentelix_core_fn_init_callback_vtable_corelistener(UniffiCallbackHelpers.Pin(vtable));
    }
}

static class UniffiCallbackInterfaceRabbitLanguageModel {
    private static int _registered;

    /// <summary>
    /// These work like the CoreListener entries, but on FfiConverterTypeRabbitLanguageModel's map.
    /// </summary>
    static _UniFFILib.UniffiCallbackInterfaceFree _free = (ulong handle) => {
        FfiConverterTypeRabbitLanguageModel.INSTANCE.handleMap.Remove(handle);
    };
    static _UniFFILib.UniffiCallbackInterfaceClone _clone = (ulong handle) => {
        var model = FfiConverterTypeRabbitLanguageModel.INSTANCE.handleMap.Get(handle);
        return FfiConverterTypeRabbitLanguageModel.INSTANCE.handleMap.Insert(model);
    };
    static _UniFFILib.UniffiCallbackInterfaceRabbitLanguageModelMethod0 _info =
        (ulong handle, IntPtr uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err) => {
            UniffiCallbackHelpers.Run(ref _uniffi_out_err, () => {
                var model = FfiConverterTypeRabbitLanguageModel.INSTANCE.handleMap.Get(handle);
                // The info is lowered to a RustBuffer and written into the caller's out slot. If
                // Info throws, nothing is written and Run sets the status instead.
                UniffiCallbackHelpers.Return(uniffiOutReturn, FfiConverterTypeRabbitModelInfo.INSTANCE.Lower(model.Info()));
            });
        };
    static _UniFFILib.UniffiCallbackInterfaceRabbitLanguageModelMethod1 _generate =
        (ulong handle, RustBuffer request, ulong done, IntPtr uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err) => {
            UniffiCallbackHelpers.Run(ref _uniffi_out_err, () => {
                var model = FfiConverterTypeRabbitLanguageModel.INSTANCE.handleMap.Get(handle);
                // The request is lifted before the completion handle. The completion arrives as a
                // ulong handle, not a buffer, and is lifted into an object passed straight to
                // Generate.
                model.Generate(FfiConverterTypeRabbitModelRequest.INSTANCE.Lift(request),
                    FfiConverterTypeRabbitModelCompletion.INSTANCE.Lift(done));
            });
        };

    /// <summary>
    /// Called from _UniFFILib's static constructor and from FfiConverterTypeRabbitLanguageModel's,
    /// which touches _UniFFILib and so re-enters here; the flag is set before that happens.
    /// </summary>
    public static void Register() {
        // Setting the flag first is what stops the re-entry from building and registering a second
        // table.
        if (Interlocked.Exchange(ref _registered, 1) == 1) {
            return;
        }
        var vtable = new _UniFFILib.UniffiVTableCallbackInterfaceRabbitLanguageModel {
            uniffiFree = Marshal.GetFunctionPointerForDelegate(_free),
            uniffiClone = Marshal.GetFunctionPointerForDelegate(_clone),
            info = Marshal.GetFunctionPointerForDelegate(_info),
            generate = Marshal.GetFunctionPointerForDelegate(_generate),
        };
        // Same registration path as CoreListener: function pointers, then a pinned copy passed to
        // the native init call.
        _UniFFILib.uniffi_fentelix_core_fn_init_callback_vtable_rabbitlanguagemodel(UniffiCallbackHelpers.Pin(vtable));
    }
}

static class UniffiCallbackInterfaceSecretStore {
    private static int _registered;

    /// <summary>
    /// These remove and duplicate entries in FfiConverterTypeSecretStore's map, the same map its
    /// Lift reads for odd values.
    /// </summary>
    static _UniFFILib.UniffiCallbackInterfaceFree _free = (ulong handle) => {
        FfiConverterTypeSecretStore.INSTANCE.handleMap.Remove(handle);
    };
    static _UniFFILib.UniffiCallbackInterfaceClone _clone = (ulong handle) => {
        var store = FfiConverterTypeSecretStore.INSTANCE.handleMap.Get(handle);
        return FfiConverterTypeSecretStore.INSTANCE.handleMap.Insert(store);
    };
    static _UniFFILib.UniffiCallbackInterfaceSecretStoreMethod0 _get =
        (ulong handle, RustBuffer key, IntPtr uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err) => {
            UniffiCallbackHelpers.Run(ref _uniffi_out_err, () => {
                var store = FfiConverterTypeSecretStore.INSTANCE.handleMap.Get(handle);
                var value = store.Get(FfiConverterString.INSTANCE.Lift(key));
                // The result is lowered by FfiConverterOptionalString, the converter for a string
                // that may be absent, and written into the out slot.
                UniffiCallbackHelpers.Return(uniffiOutReturn, FfiConverterOptionalString.INSTANCE.Lower(value));
            });
        };
    static _UniFFILib.UniffiCallbackInterfaceSecretStoreMethod1 _set =
        (ulong handle, RustBuffer key, RustBuffer value, IntPtr uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err) => {
            UniffiCallbackHelpers.Run(ref _uniffi_out_err, () => {
                var store = FfiConverterTypeSecretStore.INSTANCE.handleMap.Get(handle);
                // Key is lifted before value, in the order the native side passes them.
                store.Set(FfiConverterString.INSTANCE.Lift(key), FfiConverterString.INSTANCE.Lift(value));
            });
        };
    static _UniFFILib.UniffiCallbackInterfaceSecretStoreMethod2 _delete =
        (ulong handle, RustBuffer key, IntPtr uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err) => {
            UniffiCallbackHelpers.Run(ref _uniffi_out_err, () => {
                var store = FfiConverterTypeSecretStore.INSTANCE.handleMap.Get(handle);
                // Delete produces no result, so only Run's status reports the outcome.
                store.Delete(FfiConverterString.INSTANCE.Lift(key));
            });
        };

    public static void Register() {
        if (Interlocked.Exchange(ref _registered, 1) == 1) {
            return;
        }
        var vtable = new _UniFFILib.UniffiVTableCallbackInterfaceSecretStore {
            uniffiFree = Marshal.GetFunctionPointerForDelegate(_free),
            uniffiClone = Marshal.GetFunctionPointerForDelegate(_clone),
            get = Marshal.GetFunctionPointerForDelegate(_get),
            set = Marshal.GetFunctionPointerForDelegate(_set),
            delete = Marshal.GetFunctionPointerForDelegate(_delete),
        };
        _UniFFILib.uniffi_fentelix_core_fn_init_callback_vtable_secretstore(UniffiCallbackHelpers.Pin(vtable));
    }
}

/// <summary>
/// The native core. It reports every state through the listener and keeps its secrets in the
/// store it is given. Same counting scheme as RabbitLanguageModelImpl: each call hands the native
/// method a fresh clone, and the held reference is freed once Dispose and every call have ended.
/// </summary>
internal class Core : ICore, IDisposable {
    /// <summary>
    /// This holds the native object reference. It is freed exactly once, when _callCounter reaches
    /// 0.
    /// </summary>
    protected ulong pointer;

    /// <summary>
    /// Set to 1 by the first Destroy. Later calls from Dispose or the finalizer then do not
    /// decrement the counter a second time.
    /// </summary>
    private int _wasDestroyed;

    /// <summary>
    /// The initial 1 stands for the object's own reference, and each running call adds 1. For
    /// example: one call in flight makes the counter 2; Dispose brings it to 1; when the call ends
    /// it reaches 0 and the pointer is freed.
    /// </summary>
    private long _callCounter = 1;

    /// <summary>
    /// Config, listener and store are lowered in argument order before the native constructor runs.
    /// Lowering a listener adds it to FfiConverterTypeCoreListener's map.
    /// </summary>
    public Core(CoreConfig config, CoreListener listener, SecretStore secrets) :
        this(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_fentelix_core_fn_constructor_core_new(
                FfiConverterTypeCoreConfig.INSTANCE.Lower(config),
                FfiConverterTypeCoreListener.INSTANCE.Lower(listener),
                FfiConverterTypeSecretStore.INSTANCE.Lower(secrets), ref _status))) {
    }

    public Core(ulong pointer) {
        this.pointer = pointer;
    }

    /// <summary>
    /// This runs only when Dispose was not called, because Dispose suppresses finalization.
    /// </summary>
    ~Core() {
        Destroy();
    }

    protected void FreeRustArcPtr() {
        _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => {
            _UniFFILib.uniffi_fentelix_core_fn_free_core(this.pointer, ref _status);
        });
    }

    protected ulong CloneRustArcPtr() {
        return _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_fentelix_core_fn_clone_core(this.pointer, ref _status));
    }

    public void Destroy() {
        // CompareExchange lets exactly one caller move the flag from 0 to 1 and drop the object's
        // own count.
        if (Interlocked.CompareExchange(ref _wasDestroyed, 1, 0) == 0) {
            if (Interlocked.Decrement(ref _callCounter) == 0) {
                FreeRustArcPtr();
            }
        }
    }

    public void Dispose() {
        Destroy();
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The loop reads the counter and retries its compare-and-swap if another thread changed the
    /// value in between. At 0 the pointer is already freed, so the call is refused. At
    /// long.MaxValue, adding 1 would wrap to a negative count.
    /// </summary>
    private void IncrementCallCounter() {
        long current;
        do {
            current = Interlocked.Read(ref _callCounter);
            if (current == 0) {
                throw new ObjectDisposedException($"'{GetType().Name}' object has already been destroyed");
            }
            if (current == long.MaxValue) {
                throw new OverflowException($"'{GetType().Name}' call counter would overflow");
            }
        } while (Interlocked.CompareExchange(ref _callCounter, current + 1, current) != current);
    }

    private void DecrementCallCounter() {
        // Whichever of Destroy or the last call brings the counter to 0 does the free.
        if (Interlocked.Decrement(ref _callCounter) == 0) {
            FreeRustArcPtr();
        }
    }

    internal void CallWithPointer(Action<ulong> action) {
        // The count is raised before the clone, so the pointer cannot be freed while it is being
        // cloned. The finally block lowers it again even if the action throws.
        IncrementCallCounter();
        try {
            action(CloneRustArcPtr());
        } finally {
            DecrementCallCounter();
        }
    }

    internal T CallWithPointer<T>(Func<ulong, T> func) {
        IncrementCallCounter();
        try {
            // The clone, not this.pointer itself, is what the function receives.
            return func(CloneRustArcPtr());
        } finally {
            DecrementCallCounter();
        }
    }

    /// <summary>
    /// The action is lowered and passed with the cloned pointer. Native errors surface through
    /// RustCall.
    /// </summary>
    public void Action(Action action) {
        CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => {
                _UniFFILib.uniffi_fentelix_core_fn_method_core_action(
                    thisPtr, FfiConverterTypeAction.INSTANCE.Lower(action), ref _status);
            });
        });
    }

    public CallFrame? CallFrame(string identity, ulong afterSeq) {
        // The reply is lifted by the optional converter, so the result can be null.
        return CallWithPointer(thisPtr =>
            FfiConverterOptionalTypeCallFrame.INSTANCE.Lift(
                _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
                    _UniFFILib.uniffi_fentelix_core_fn_method_core_call_frame(
                        thisPtr, FfiConverterString.INSTANCE.Lower(identity), FfiConverterUInt64.INSTANCE.Lower(afterSeq), ref _status))));
    }

    public void SetRabbitModel(RabbitLanguageModel? model) {
        // A null model is lowered by the optional converter. A non-null one goes through
        // FfiConverterTypeRabbitLanguageModel's lowering.
        CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => {
                _UniFFILib.uniffi_fentelix_core_fn_method_core_set_rabbit_model(
                    thisPtr, FfiConverterOptionalTypeRabbitLanguageModel.INSTANCE.Lower(model), ref _status);
            });
        });
    }

    public void Subscribe(Topic topic) {
        // The topic is lowered with FfiConverterTypeTopic and sent with a cloned pointer, like
        // every other method here.
        CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => {
                _UniFFILib.uniffi_fentelix_core_fn_method_core_subscribe(
                    thisPtr, FfiConverterTypeTopic.INSTANCE.Lower(topic), ref _status);
            });
        });
    }

    public void Unsubscribe(Topic topic) {
        // Same path as Subscribe, calling the native unsubscribe method instead.
        CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => {
                _UniFFILib.uniffi_fentelix_core_fn_method_core_unsubscribe(
                    thisPtr, FfiConverterTypeTopic.INSTANCE.Lower(topic), ref _status);
            });
        });
    }
}
