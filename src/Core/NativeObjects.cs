namespace FenteLix.Core;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

/// <summary>
/// Wraps one native language-model reference held in pointer. _callCounter counts that reference as
/// 1, plus one for each call in flight. The native free runs once, when the count first reaches 0.
/// </summary>
internal class RabbitLanguageModelImpl : RabbitLanguageModel, IDisposable {
    protected ulong pointer;

    // Debug flag to track if Destroy() has been called
    private int _wasDestroyed;

    // Counter to track the number of method calls currently executing
    private long _callCounter = 1;


    /// <summary>
    /// pointer is taken as an owned native reference. This object frees it through Destroy, Dispose
    /// or the finalizer.
    /// </summary>
    public RabbitLanguageModelImpl(ulong pointer) {
        this.pointer = pointer;
    }


    /// <summary>
    /// Makes sure the underlying resource is freed when the handle gets garbage collected.
    /// </summary>
    ~RabbitLanguageModelImpl() {
        // Runs only if Dispose was never called, since Dispose suppresses finalization. Destroy's
        // own guard also makes a repeat call a no-op.
        Destroy();
    }

    protected void FreeRustArcPtr() {
        _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => {
            _UniFFILib.uniffi_fentelix_core_fn_free_rabbitlanguagemodel(this.pointer, ref _status);
        }
        );
    }

    /// <summary>
    /// Each call hands the native method a fresh clone instead of this.pointer, so the reference
    /// this object holds is released only by FreeRustArcPtr.
    /// </summary>
    protected ulong CloneRustArcPtr() {
        return _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => {
            return _UniFFILib.uniffi_fentelix_core_fn_clone_rabbitlanguagemodel(this.pointer, ref _status);
        }
        );
    }

    /// <summary>
    /// Signal to the object, that it should free its resources. This includes Rust resources.
    /// </summary>
    /// <remarks>
    /// This call is idempotent - it will only give the instruction to free the resources once.
    /// Despite that, you should still take care to only call it once if possible,
    /// as the operation of acquiring a lock & querying an atomic variable is not zero-cost.
    /// </remarks>
    public void Destroy() {
        // Only allow a single call to this method.
        if (Interlocked.CompareExchange(ref _wasDestroyed, 1, 0) == 0) {
            // This decrement always matches the initial count of 1 given at creation time
            if (Interlocked.Decrement(ref _callCounter) == 0) {
                // Worked example: the count starts at 1 and two calls in flight raise it to 3.
                // Destroy drops it to 2. It reaches 0 only when the second call ends, so that
                // call's DecrementCallCounter does the free instead of this line.
                FreeRustArcPtr();
            }
        }
    }

    public void Dispose() {
        Destroy();
        // Destroy has already released the reference, so a later finalizer run would only repeat a
        // no-op.
        GC.SuppressFinalize(this);
    }


    /// <summary>
    /// Increments the call counter which prevents the object to be destroyed while this call is active
    /// </summary>
    private void IncrementCallCounter() {
        // Check and increment the call counter, to keep the object alive.
        // This needs to be a loop with an atomic compare-and-set operation
        // to avoid a rare race condition of destroy() getting called between the
        // alive-check and the increment
        long current;
        do {
            current = Interlocked.Read(ref _callCounter);
            if (current == 0) {
                // Zero means the native reference has been freed or is being freed. Using pointer
                // now would touch released memory, so the call is refused.
                throw new ObjectDisposedException($"'{GetType().Name}' object has already been destroyed");
            }
            if (current == long.MaxValue) {
                // Refuses here instead of wrapping to a negative count, which would break the zero
                // test that decides when to free.
                throw new OverflowException($"'{GetType().Name}' call counter would overflow");
            }
            // Atomically try to increment the counter from its current value.
            // If the counter is no longer what was read into `current`, this will fail and we will repeat the loop.
        } while (Interlocked.CompareExchange(ref _callCounter, current + 1, current) != current);
    }


    /// <summary>
    /// Decrements the call counter allowing the object to be destroyed if this was the last active call and destroy was already called
    /// </summary>
    private void DecrementCallCounter() {
        // This decrement always matches the increment we performed when the call was started
        if (Interlocked.Decrement(ref _callCounter) == 0) {
            FreeRustArcPtr();
        }
    }

    /// <summary>
    /// The increment must succeed before the clone. The decrement sits in finally, so an exception
    /// from the clone or the action still releases this call's hold. Without it the count would
    /// never return to 0 and the free would never run.
    /// </summary>
    internal void CallWithPointer(Action<ulong> action) {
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
            return func(CloneRustArcPtr());
        } finally {
            DecrementCallCounter();
        }
    }


    /// <summary>
    /// Throws ObjectDisposedException once the object has been destroyed and no calls remain.
    /// </summary>
    public RabbitModelInfo Info() {
        return CallWithPointer(thisPtr =>
            FfiConverterTypeRabbitModelInfo.INSTANCE.Lift(
            _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => {
            var _result = _UniFFILib.uniffi_fentelix_core_fn_method_rabbitlanguagemodel_info(
                thisPtr, ref _status
                );
            return _result;
        })
        )
        );
    }

    /// <summary>
    /// request and done are lowered inside the counted call, so a destroyed model throws before
    /// either is converted. done goes across as a cloned reference, and the caller's
    /// RabbitModelCompletion keeps its own.
    /// </summary>
    public void Generate(RabbitModelRequest request, RabbitModelCompletion done) {
        CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => {
            _UniFFILib.uniffi_fentelix_core_fn_method_rabbitlanguagemodel_generate(
                thisPtr, FfiConverterTypeRabbitModelRequest.INSTANCE.Lower(request), FfiConverterTypeRabbitModelCompletion.INSTANCE.Lower(done), ref _status
                );
        });
        });
    }
}
internal class FfiConverterTypeRabbitLanguageModel : FfiConverter<RabbitLanguageModel, ulong> {
    public static FfiConverterTypeRabbitLanguageModel INSTANCE;

    /// <summary>
    /// Registration runs once, with the static constructor, before INSTANCE or handleMap is first
    /// reached. Callback handles lowered here therefore always have a registered interface.
    /// </summary>
    static FfiConverterTypeRabbitLanguageModel() {
        INSTANCE = new FfiConverterTypeRabbitLanguageModel();
        UniffiCallbackInterfaceRabbitLanguageModel.Register();
    }

    /// <summary>
    /// Holds C# implementations passed to native code. An entry stays until Lift removes it.
    /// </summary>
    public ConcurrentHandleMap<RabbitLanguageModel> handleMap = new ConcurrentHandleMap<RabbitLanguageModel>();


    /// <summary>
    /// Impl instances pass a cloned native reference. Any other implementation is stored in
    /// handleMap and passed as its handle.
    /// </summary>
    public override ulong Lower(RabbitLanguageModel value) {
        if (value is RabbitLanguageModelImpl impl) {
            // If the value is an actual FFI implementation (e.g. an object instance reference), we pass through the backing pointer
            return impl.CallWithPointer(thisPtr => thisPtr);
        }

        // In other cases, we pass the value to Rust and wraps it 
        // with a callback interface in Rust
        return handleMap.Insert(value);
    }


    /// <summary>
    /// Worked example: 0x1000 has bit 0 clear and becomes a new RabbitLanguageModelImpl, while
    /// 0x1001 has it set and is looked up in handleMap. Lift removes the entry, so each handle
    /// lifts only once, and a second Lift of the same value throws InternalException.
    /// </summary>
    public override RabbitLanguageModel Lift(ulong value) {
        // Check the last bit of "value" to determine what object kind we are dealing with
        // If the last bit is not set, we are dealing with an object reference (i.e. a Rust `Arc<T>` address)
        // If the last bit is set we are dealing with a handle that refers to a callback interface
        bool isObjectReference = (value & 1UL) == 0;

        if (isObjectReference) {
            // We are dealing with an object reference, so we can simply pass it to the constructor
            return new RabbitLanguageModelImpl(value);
        }

        if (handleMap.Remove(value, out var result)) {
            return result!;
        }

        throw new InternalException($"No callback in handlemap '{value}'");
    }
    public override RabbitLanguageModel Read(BigEndianStream stream) => Lift(stream.ReadULong());
    /// <summary>
    /// A lowered value is always one ulong, which is 8 bytes.
    /// </summary>
    public override int AllocationSize(RabbitLanguageModel value) => 8;
    public override void Write(RabbitLanguageModel value, BigEndianStream stream) => stream.WriteULong(Lower(value));
}




/// <summary>
/// Same counting scheme as RabbitLanguageModelImpl. The count starts at 1 for the held reference,
/// and the native free runs once Destroy and every in-flight call have released their share.
/// </summary>
internal class RabbitModelCompletion : IRabbitModelCompletion, IDisposable {
    protected ulong pointer;

    // Debug flag to track if Destroy() has been called
    private int _wasDestroyed;

    // Counter to track the number of method calls currently executing
    private long _callCounter = 1;


    public RabbitModelCompletion(ulong pointer) {
        this.pointer = pointer;
    }


    /// <summary>
    /// Makes sure the underlying resource is freed when the handle gets garbage collected.
    /// </summary>
    ~RabbitModelCompletion() {
        Destroy();
    }

    protected void FreeRustArcPtr() {
        _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => {
            _UniFFILib.uniffi_fentelix_core_fn_free_rabbitmodelcompletion(this.pointer, ref _status);
        }
        );
    }

    protected ulong CloneRustArcPtr() {
        return _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => {
            return _UniFFILib.uniffi_fentelix_core_fn_clone_rabbitmodelcompletion(this.pointer, ref _status);
        }
        );
    }

    /// <summary>
    /// Signal to the object, that it should free its resources. This includes Rust resources.
    /// </summary>
    /// <remarks>
    /// This call is idempotent - it will only give the instruction to free the resources once.
    /// Despite that, you should still take care to only call it once if possible,
    /// as the operation of acquiring a lock & querying an atomic variable is not zero-cost.
    /// </remarks>
    public void Destroy() {
        // Only allow a single call to this method.
        if (Interlocked.CompareExchange(ref _wasDestroyed, 1, 0) == 0) {
            // This decrement always matches the initial count of 1 given at creation time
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
    /// Increments the call counter which prevents the object to be destroyed while this call is active
    /// </summary>
    private void IncrementCallCounter() {
        // Check and increment the call counter, to keep the object alive.
        // This needs to be a loop with an atomic compare-and-set operation
        // to avoid a rare race condition of destroy() getting called between the
        // alive-check and the increment
        long current;
        do {
            current = Interlocked.Read(ref _callCounter);
            if (current == 0) {
                throw new ObjectDisposedException($"'{GetType().Name}' object has already been destroyed");
            }
            if (current == long.MaxValue) {
                throw new OverflowException($"'{GetType().Name}' call counter would overflow");
            }
            // Atomically try to increment the counter from its current value.
            // If the counter is no longer what was read into `current`, this will fail and we will repeat the loop.
        } while (Interlocked.CompareExchange(ref _callCounter, current + 1, current) != current);
    }


    /// <summary>
    /// Decrements the call counter allowing the object to be destroyed if this was the last active call and destroy was already called
    /// </summary>
    private void DecrementCallCounter() {
        // This decrement always matches the increment we performed when the call was started
        if (Interlocked.Decrement(ref _callCounter) == 0) {
            FreeRustArcPtr();
        }
    }

    internal void CallWithPointer(Action<ulong> action) {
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
            return func(CloneRustArcPtr());
        } finally {
            DecrementCallCounter();
        }
    }


    /// <summary>
    /// error is lowered inside the counted call, after the increment. A destroyed completion throws
    /// ObjectDisposedException before the string is converted.
    /// </summary>
    public void Fail(string error) {
        CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => {
            _UniFFILib.uniffi_fentelix_core_fn_method_rabbitmodelcompletion_fail(
                thisPtr, FfiConverterString.INSTANCE.Lower(error), ref _status
                );
        });
        });
    }


    /// <summary>
    /// Each query crosses to native code. After Destroy it throws ObjectDisposedException instead
    /// of returning a value.
    /// </summary>
    public bool IsCancelled() {
        return CallWithPointer(thisPtr =>
            FfiConverterBoolean.INSTANCE.Lift(
            _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => {
            var _result = _UniFFILib.uniffi_fentelix_core_fn_method_rabbitmodelcompletion_is_cancelled(
                thisPtr, ref _status
                );
            return _result;
        })
        )
        );
    }


    public void Text(string text) {
        CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => {
            _UniFFILib.uniffi_fentelix_core_fn_method_rabbitmodelcompletion_text(
                thisPtr, FfiConverterString.INSTANCE.Lower(text), ref _status
                );
        });
        });
    }


    /// <summary>
    /// name and arguments are converted only after the counter is incremented, so nothing is
    /// lowered for a destroyed completion.
    /// </summary>
    public void ToolCall(string name, Dictionary<string, string> arguments) {
        CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => {
            _UniFFILib.uniffi_fentelix_core_fn_method_rabbitmodelcompletion_tool_call(
                thisPtr, FfiConverterString.INSTANCE.Lower(name), FfiConverterDictionaryStringString.INSTANCE.Lower(arguments), ref _status
                );
        });
        });
    }
}
internal class FfiConverterTypeRabbitModelCompletion : FfiConverter<RabbitModelCompletion, ulong> {
    public static FfiConverterTypeRabbitModelCompletion INSTANCE = new FfiConverterTypeRabbitModelCompletion();

    /// <summary>
    /// There is no handle map here, unlike the language-model converter. Only native-backed
    /// instances can be lowered, and Lift always wraps the value as a native reference.
    /// </summary>
    public override ulong Lower(RabbitModelCompletion value) {
        return value.CallWithPointer(thisPtr => thisPtr);
    }

    public override RabbitModelCompletion Lift(ulong value) {
        return new RabbitModelCompletion(value);
    }

    public override RabbitModelCompletion Read(BigEndianStream stream) {
        return Lift(stream.ReadULong());
    }

    public override int AllocationSize(RabbitModelCompletion value) {
        return 8;
    }

    public override void Write(RabbitModelCompletion value, BigEndianStream stream) {
        stream.WriteULong(Lower(value));
    }
}



/// <summary>
/// Same counting scheme as RabbitLanguageModelImpl. The store's native reference is freed once
/// Destroy and every running Get, Set or Delete have finished.
/// </summary>
internal class SecretStoreImpl : SecretStore, IDisposable {
    protected ulong pointer;

    // Debug flag to track if Destroy() has been called
    private int _wasDestroyed;

    // Counter to track the number of method calls currently executing
    private long _callCounter = 1;


    public SecretStoreImpl(ulong pointer) {
        this.pointer = pointer;
    }


    /// <summary>
    /// Makes sure the underlying resource is freed when the handle gets garbage collected.
    /// </summary>
    ~SecretStoreImpl() {
        Destroy();
    }

    protected void FreeRustArcPtr() {
        _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => {
            _UniFFILib.uniffi_fentelix_core_fn_free_secretstore(this.pointer, ref _status);
        }
        );
    }

    protected ulong CloneRustArcPtr() {
        return _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => {
            return _UniFFILib.uniffi_fentelix_core_fn_clone_secretstore(this.pointer, ref _status);
        }
        );
    }

    /// <summary>
    /// Signal to the object, that it should free its resources. This includes Rust resources.
    /// </summary>
    /// <remarks>
    /// This call is idempotent - it will only give the instruction to free the resources once.
    /// Despite that, you should still take care to only call it once if possible,
    /// as the operation of acquiring a lock & querying an atomic variable is not zero-cost.
    /// </remarks>
    public void Destroy() {
        // Only allow a single call to this method.
        if (Interlocked.CompareExchange(ref _wasDestroyed, 1, 0) == 0) {
            // This decrement always matches the initial count of 1 given at creation time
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
    /// Increments the call counter which prevents the object to be destroyed while this call is active
    /// </summary>
    private void IncrementCallCounter() {
        // Check and increment the call counter, to keep the object alive.
        // This needs to be a loop with an atomic compare-and-set operation
        // to avoid a rare race condition of destroy() getting called between the
        // alive-check and the increment
        long current;
        do {
            current = Interlocked.Read(ref _callCounter);
            if (current == 0) {
                throw new ObjectDisposedException($"'{GetType().Name}' object has already been destroyed");
            }
            if (current == long.MaxValue) {
                throw new OverflowException($"'{GetType().Name}' call counter would overflow");
            }
            // Atomically try to increment the counter from its current value.
            // If the counter is no longer what was read into `current`, this will fail and we will repeat the loop.
        } while (Interlocked.CompareExchange(ref _callCounter, current + 1, current) != current);
    }


    /// <summary>
    /// Decrements the call counter allowing the object to be destroyed if this was the last active call and destroy was already called
    /// </summary>
    private void DecrementCallCounter() {
        // This decrement always matches the increment we performed when the call was started
        if (Interlocked.Decrement(ref _callCounter) == 0) {
            FreeRustArcPtr();
        }
    }

    internal void CallWithPointer(Action<ulong> action) {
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
            return func(CloneRustArcPtr());
        } finally {
            DecrementCallCounter();
        }
    }


    /// <summary>
    /// Errors reported through the status are raised using FfiConverterTypeSecretError, not the
    /// plain path the model methods use. The result is nullable, lifted through the optional-string
    /// converter.
    /// </summary>
    public string? Get(string key) {
        return CallWithPointer(thisPtr =>
            FfiConverterOptionalString.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeSecretError.INSTANCE, (ref UniffiRustCallStatus _status) => {
            var _result = _UniFFILib.uniffi_fentelix_core_fn_method_secretstore_get(
                thisPtr, FfiConverterString.INSTANCE.Lower(key), ref _status
                );
            return _result;
        })
        )
        );
    }

    /// <summary>
    /// Errors reported through the status are raised using FfiConverterTypeSecretError. key and
    /// value are lowered only after the counter is incremented.
    /// </summary>
    public void Set(string key, string value) {
        CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeSecretError.INSTANCE, (ref UniffiRustCallStatus _status) => {
            _UniFFILib.uniffi_fentelix_core_fn_method_secretstore_set(
                thisPtr, FfiConverterString.INSTANCE.Lower(key), FfiConverterString.INSTANCE.Lower(value), ref _status
                );
        });
        });
    }

    /// <summary>
    /// key is lowered inside the counted call, so a destroyed store throws ObjectDisposedException
    /// before the key is converted.
    /// </summary>
    public void Delete(string key) {
        CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeSecretError.INSTANCE, (ref UniffiRustCallStatus _status) => {
            _UniFFILib.uniffi_fentelix_core_fn_method_secretstore_delete(
                thisPtr, FfiConverterString.INSTANCE.Lower(key), ref _status
                );
        });
        });
    }
}
