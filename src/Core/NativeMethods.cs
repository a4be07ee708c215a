/*
 * Declares the native entry points of the fentelix_core library, plus the structs and delegate
 * shapes that cross that boundary, on the _UniFFILib class. The static constructor checks the
 * library's contract version and per-item checksums before any entry point is reached, and then
 * registers the three callback tables. Objects on either side are ulong handles, each paired with
 * clone and free calls. Data crosses as RustBuffer values, and most calls report failure through a
 * ref UniffiRustCallStatus. Async results follow a poll, complete and free sequence on a future
 * handle.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;


namespace FenteLix.Core{
internal static partial class _UniFFILib {
    /// <summary>
    /// Hands the library the table it calls for foreign listener objects. The library keeps reading
    /// the table after this returns, so the memory behind vtable must stay valid and unmoved for as
    /// long as any listener handle may be used, and each function pointer in it must stay callable.
    /// This must happen before any listener handle is passed to the library, because the library
    /// dispatches through the table.
    /// </summary>
    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="uniffi_fentelix_core_fn_init_callback_vtable_corelistener", ExactSpelling=true)]
    public static extern void uniffi_fentelix_core_fn_init_callback_vtable_corelistener(IntPtr vtable);

    /// <summary>
    /// Same contract as the listener table, for the language-model interface. The table pointed to
    /// by vtable must outlive every model handle the library holds, and it must be registered
    /// before a model handle reaches the library.
    /// </summary>
    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="uniffi_fentelix_core_fn_init_callback_vtable_rabbitlanguagemodel", ExactSpelling=true)]
    public static extern void uniffi_fentelix_core_fn_init_callback_vtable_rabbitlanguagemodel(IntPtr vtable);

    /// <summary>
    /// Registers the secret-store table under the same rules. The table must stay valid for as long
    /// as the library may call back. It must also be in place before the Core or NotificationCore
    /// constructors receive a secrets handle, since both take one.
    /// </summary>
    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="uniffi_fentelix_core_fn_init_callback_vtable_secretstore", ExactSpelling=true)]
    public static extern void uniffi_fentelix_core_fn_init_callback_vtable_secretstore(IntPtr vtable);

    /// <summary>
    /// Async results use three calls per future handle, typed by the value the future yields. poll
    /// asks the library to invoke callback, an unmanaged pointer of the
    /// UniffiRustFutureContinuationCallback shape, passing callbackData back with a poll result
    /// that says whether the future is ready or needs polling again. After that, the matching
    /// complete call reads the value and status, and free releases the handle. Because callbackData
    /// is a plain ulong, it serves as a key for finding the waiting task, not as a managed pointer.
    /// </summary>
    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="ffi_fentelix_core_rust_future_poll_u8", ExactSpelling=true)]
    public static extern void ffi_fentelix_core_rust_future_poll_u8(ulong handle, IntPtr callback, ulong callbackData);

    /// <summary>
    /// Asks the library to stop the future behind handle. Cancelling does not release the handle,
    /// so free is still needed afterwards, and the handle must not be polled or completed after it
    /// has been freed.
    /// </summary>
    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="ffi_fentelix_core_rust_future_cancel_u8", ExactSpelling=true)]
    public static extern void ffi_fentelix_core_rust_future_cancel_u8(ulong handle);

    /// <summary>
    /// Releases a u8 future handle. Call it exactly once, after completion or cancellation; any
    /// later use of the same handle is invalid.
    /// </summary>
    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="ffi_fentelix_core_rust_future_free_u8", ExactSpelling=true)]
    public static extern void ffi_fentelix_core_rust_future_free_u8(ulong handle);

    /// <summary>
    /// The i8 trio has the same shape and rules as the u8 trio. Only the type returned by the
    /// matching complete call differs, so poll, cancel and free must all use the same suffix as the
    /// future's result type.
    /// </summary>
    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="ffi_fentelix_core_rust_future_poll_i8", ExactSpelling=true)]
    public static extern void ffi_fentelix_core_rust_future_poll_i8(ulong handle, IntPtr callback, ulong callbackData);

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="ffi_fentelix_core_rust_future_cancel_i8", ExactSpelling=true)]
    public static extern void ffi_fentelix_core_rust_future_cancel_i8(ulong handle);

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="ffi_fentelix_core_rust_future_free_i8", ExactSpelling=true)]
    public static extern void ffi_fentelix_core_rust_future_free_i8(ulong handle);

    /// <summary>
    /// Sixteen-bit futures; the poll, cancel, free and complete calls for one handle must all carry
    /// the u16 suffix.
    /// </summary>
    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="ffi_fentelix_core_rust_future_poll_u16", ExactSpelling=true)]
    public static extern void ffi_fentelix_core_rust_future_poll_u16(ulong handle, IntPtr callback, ulong callbackData);

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="ffi_fentelix_core_rust_future_cancel_u16", ExactSpelling=true)]
    public static extern void ffi_fentelix_core_rust_future_cancel_u16(ulong handle);

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="ffi_fentelix_core_rust_future_free_u16", ExactSpelling=true)]
    public static extern void ffi_fentelix_core_rust_future_free_u16(ulong handle);

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="ffi_fentelix_core_rust_future_poll_i16", ExactSpelling=true)]
    public static extern void ffi_fentelix_core_rust_future_poll_i16(ulong handle, IntPtr callback, ulong callbackData);

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="ffi_fentelix_core_rust_future_cancel_i16", ExactSpelling=true)]
    public static extern void ffi_fentelix_core_rust_future_cancel_i16(ulong handle);

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="ffi_fentelix_core_rust_future_free_i16", ExactSpelling=true)]
    public static extern void ffi_fentelix_core_rust_future_free_i16(ulong handle);

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="ffi_fentelix_core_rust_future_poll_u32", ExactSpelling=true)]
    public static extern void ffi_fentelix_core_rust_future_poll_u32(ulong handle, IntPtr callback, ulong callbackData);

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="ffi_fentelix_core_rust_future_cancel_u32", ExactSpelling=true)]
    public static extern void ffi_fentelix_core_rust_future_cancel_u32(ulong handle);

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="ffi_fentelix_core_rust_future_free_u32", ExactSpelling=true)]
    public static extern void ffi_fentelix_core_rust_future_free_u32(ulong handle);

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="ffi_fentelix_core_rust_future_poll_i32", ExactSpelling=true)]
    public static extern void ffi_fentelix_core_rust_future_poll_i32(ulong handle, IntPtr callback, ulong callbackData);

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="ffi_fentelix_core_rust_future_cancel_i32", ExactSpelling=true)]
    public static extern void ffi_fentelix_core_rust_future_cancel_i32(ulong handle);

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="ffi_fentelix_core_rust_future_free_i32", ExactSpelling=true)]
    public static extern void ffi_fentelix_core_rust_future_free_i32(ulong handle);

    /// <summary>
    /// Sixty-four-bit unsigned futures follow the same protocol, with the value read through the
    /// u64 complete call.
    /// </summary>
    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="ffi_fentelix_core_rust_future_poll_u64", ExactSpelling=true)]
    public static extern void ffi_fentelix_core_rust_future_poll_u64(ulong handle, IntPtr callback, ulong callbackData);

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="ffi_fentelix_core_rust_future_cancel_u64", ExactSpelling=true)]
    public static extern void ffi_fentelix_core_rust_future_cancel_u64(ulong handle);

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="ffi_fentelix_core_rust_future_free_u64", ExactSpelling=true)]
    public static extern void ffi_fentelix_core_rust_future_free_u64(ulong handle);

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="ffi_fentelix_core_rust_future_poll_i64", ExactSpelling=true)]
    public static extern void ffi_fentelix_core_rust_future_poll_i64(ulong handle, IntPtr callback, ulong callbackData);

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="ffi_fentelix_core_rust_future_cancel_i64", ExactSpelling=true)]
    public static extern void ffi_fentelix_core_rust_future_cancel_i64(ulong handle);

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="ffi_fentelix_core_rust_future_free_i64", ExactSpelling=true)]
    public static extern void ffi_fentelix_core_rust_future_free_i64(ulong handle);

    /// <summary>
    /// Single-precision float futures; the result is read through the f32 complete call after the
    /// continuation reports ready.
    /// </summary>
    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="ffi_fentelix_core_rust_future_poll_f32", ExactSpelling=true)]
    public static extern void ffi_fentelix_core_rust_future_poll_f32(ulong handle, IntPtr callback, ulong callbackData);

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="ffi_fentelix_core_rust_future_cancel_f32", ExactSpelling=true)]
    public static extern void ffi_fentelix_core_rust_future_cancel_f32(ulong handle);

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="ffi_fentelix_core_rust_future_free_f32", ExactSpelling=true)]
    public static extern void ffi_fentelix_core_rust_future_free_f32(ulong handle);

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="ffi_fentelix_core_rust_future_poll_f64", ExactSpelling=true)]
    public static extern void ffi_fentelix_core_rust_future_poll_f64(ulong handle, IntPtr callback, ulong callbackData);

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="ffi_fentelix_core_rust_future_cancel_f64", ExactSpelling=true)]
    public static extern void ffi_fentelix_core_rust_future_cancel_f64(ulong handle);

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="ffi_fentelix_core_rust_future_free_f64", ExactSpelling=true)]
    public static extern void ffi_fentelix_core_rust_future_free_f64(ulong handle);

    /// <summary>
    /// The completed result is a RustBuffer that the caller then owns and must release with
    /// ffi_fentelix_core_rustbuffer_free after reading it.
    /// </summary>
    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="ffi_fentelix_core_rust_future_poll_rust_buffer", ExactSpelling=true)]
    public static extern void ffi_fentelix_core_rust_future_poll_rust_buffer(ulong handle, IntPtr callback, ulong callbackData);

    /// <summary>
    /// Cancels a buffer-yielding future. The handle still needs free, and the buffer ownership
    /// described for poll only applies if a result is actually read.
    /// </summary>
    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="ffi_fentelix_core_rust_future_cancel_rust_buffer", ExactSpelling=true)]
    public static extern void ffi_fentelix_core_rust_future_cancel_rust_buffer(ulong handle);

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="ffi_fentelix_core_rust_future_free_rust_buffer", ExactSpelling=true)]
    public static extern void ffi_fentelix_core_rust_future_free_rust_buffer(ulong handle);

    /// <summary>
    /// Futures that yield no value. The caller still completes them to learn from the status
    /// whether the work succeeded, and then frees the handle.
    /// </summary>
    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="ffi_fentelix_core_rust_future_poll_void", ExactSpelling=true)]
    public static extern void ffi_fentelix_core_rust_future_poll_void(ulong handle, IntPtr callback, ulong callbackData);

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="ffi_fentelix_core_rust_future_cancel_void", ExactSpelling=true)]
    public static extern void ffi_fentelix_core_rust_future_cancel_void(ulong handle);

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="ffi_fentelix_core_rust_future_free_void", ExactSpelling=true)]
    public static extern void ffi_fentelix_core_rust_future_free_void(ulong handle);

    /// <summary>
    /// Each checksum entry takes no arguments and no status, and returns a ushort that
    /// uniffiCheckApiChecksums compares with the number these bindings expect for the same exported
    /// item. A mismatch means that item's signature differs between the library and these
    /// declarations.
    /// </summary>
    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="uniffi_fentelix_core_checksum_func_car_messages_on", ExactSpelling=true)]
    public static extern ushort uniffi_fentelix_core_checksum_func_car_messages_on();

    /// <summary>
    /// Checksum for the document-pages function. It is checked like every other entry, and a
    /// mismatch stops the class from initialising.
    /// </summary>
    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="uniffi_fentelix_core_checksum_func_document_pages_text", ExactSpelling=true)]
    public static extern ushort uniffi_fentelix_core_checksum_func_document_pages_text();

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="uniffi_fentelix_core_checksum_func_emoji_catalogue", ExactSpelling=true)]
    public static extern ushort uniffi_fentelix_core_checksum_func_emoji_catalogue();

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="uniffi_fentelix_core_checksum_func_interface_scale", ExactSpelling=true)]
    public static extern ushort uniffi_fentelix_core_checksum_func_interface_scale();

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="uniffi_fentelix_core_checksum_func_interface_scale_text", ExactSpelling=true)]
    public static extern ushort uniffi_fentelix_core_checksum_func_interface_scale_text();

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="uniffi_fentelix_core_checksum_func_launch_at_startup_choice", ExactSpelling=true)]
    public static extern ushort uniffi_fentelix_core_checksum_func_launch_at_startup_choice();

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="uniffi_fentelix_core_checksum_func_launch_at_startup_on", ExactSpelling=true)]
    public static extern ushort uniffi_fentelix_core_checksum_func_launch_at_startup_on();

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="uniffi_fentelix_core_checksum_func_location_places", ExactSpelling=true)]
    public static extern ushort uniffi_fentelix_core_checksum_func_location_places();

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="uniffi_fentelix_core_checksum_func_no_keyring_words", ExactSpelling=true)]
    public static extern ushort uniffi_fentelix_core_checksum_func_no_keyring_words();

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="uniffi_fentelix_core_checksum_func_notification_preview_of", ExactSpelling=true)]
    public static extern ushort uniffi_fentelix_core_checksum_func_notification_preview_of();

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="uniffi_fentelix_core_checksum_func_phone_apply_input", ExactSpelling=true)]
    public static extern ushort uniffi_fentelix_core_checksum_func_phone_apply_input();

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="uniffi_fentelix_core_checksum_func_phone_compose_e164", ExactSpelling=true)]
    public static extern ushort uniffi_fentelix_core_checksum_func_phone_compose_e164();

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="uniffi_fentelix_core_checksum_func_phone_countries_matching", ExactSpelling=true)]
    public static extern ushort uniffi_fentelix_core_checksum_func_phone_countries_matching();

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="uniffi_fentelix_core_checksum_func_phone_country", ExactSpelling=true)]
    public static extern ushort uniffi_fentelix_core_checksum_func_phone_country();

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="uniffi_fentelix_core_checksum_func_phone_default_country_from_languages", ExactSpelling=true)]
    public static extern ushort uniffi_fentelix_core_checksum_func_phone_default_country_from_languages();

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="uniffi_fentelix_core_checksum_func_phone_format_national", ExactSpelling=true)]
    public static extern ushort uniffi_fentelix_core_checksum_func_phone_format_national();

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="uniffi_fentelix_core_checksum_func_phone_national_hint", ExactSpelling=true)]
    public static extern ushort uniffi_fentelix_core_checksum_func_phone_national_hint();

    /// <summary>
    /// Checksums for the demo functions are compared the same way as the rest, even though those
    /// functions take extra arguments such as an offset in minutes.
    /// </summary>
    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="uniffi_fentelix_core_checksum_func_demo_location", ExactSpelling=true)]
    public static extern ushort uniffi_fentelix_core_checksum_func_demo_location();

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="uniffi_fentelix_core_checksum_func_demo_plans", ExactSpelling=true)]
    public static extern ushort uniffi_fentelix_core_checksum_func_demo_plans();

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="uniffi_fentelix_core_checksum_func_demo_screens", ExactSpelling=true)]
    public static extern ushort uniffi_fentelix_core_checksum_func_demo_screens();

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="uniffi_fentelix_core_checksum_func_set_demo_pictures", ExactSpelling=true)]
    public static extern ushort uniffi_fentelix_core_checksum_func_set_demo_pictures();

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="uniffi_fentelix_core_checksum_func_notification_retryable", ExactSpelling=true)]
    public static extern ushort uniffi_fentelix_core_checksum_func_notification_retryable();

    /// <summary>
    /// From here the checksums cover methods on library objects, starting with Core. A changed
    /// parameter list on a Core method changes its checksum and fails initialisation.
    /// </summary>
    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="uniffi_fentelix_core_checksum_method_core_action", ExactSpelling=true)]
    public static extern ushort uniffi_fentelix_core_checksum_method_core_action();

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="uniffi_fentelix_core_checksum_method_core_call_frame", ExactSpelling=true)]
    public static extern ushort uniffi_fentelix_core_checksum_method_core_call_frame();

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="uniffi_fentelix_core_checksum_method_core_set_rabbit_model", ExactSpelling=true)]
    public static extern ushort uniffi_fentelix_core_checksum_method_core_set_rabbit_model();

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="uniffi_fentelix_core_checksum_method_core_subscribe", ExactSpelling=true)]
    public static extern ushort uniffi_fentelix_core_checksum_method_core_subscribe();

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="uniffi_fentelix_core_checksum_method_core_unsubscribe", ExactSpelling=true)]
    public static extern ushort uniffi_fentelix_core_checksum_method_core_unsubscribe();

    /// <summary>
    /// Checksums for callback-interface methods guard the agreement between the library and the
    /// vtables at the end of this class. A signature change there would otherwise make the library
    /// call a slot with the wrong arguments.
    /// </summary>
    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="uniffi_fentelix_core_checksum_method_corelistener_on_state", ExactSpelling=true)]
    public static extern ushort uniffi_fentelix_core_checksum_method_corelistener_on_state();

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="uniffi_fentelix_core_checksum_method_rabbitlanguagemodel_info", ExactSpelling=true)]
    public static extern ushort uniffi_fentelix_core_checksum_method_rabbitlanguagemodel_info();

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="uniffi_fentelix_core_checksum_method_rabbitlanguagemodel_generate", ExactSpelling=true)]
    public static extern ushort uniffi_fentelix_core_checksum_method_rabbitlanguagemodel_generate();

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="uniffi_fentelix_core_checksum_method_rabbitmodelcompletion_fail", ExactSpelling=true)]
    public static extern ushort uniffi_fentelix_core_checksum_method_rabbitmodelcompletion_fail();

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="uniffi_fentelix_core_checksum_method_rabbitmodelcompletion_is_cancelled", ExactSpelling=true)]
    public static extern ushort uniffi_fentelix_core_checksum_method_rabbitmodelcompletion_is_cancelled();

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="uniffi_fentelix_core_checksum_method_rabbitmodelcompletion_text", ExactSpelling=true)]
    public static extern ushort uniffi_fentelix_core_checksum_method_rabbitmodelcompletion_text();

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="uniffi_fentelix_core_checksum_method_rabbitmodelcompletion_tool_call", ExactSpelling=true)]
    public static extern ushort uniffi_fentelix_core_checksum_method_rabbitmodelcompletion_tool_call();

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="uniffi_fentelix_core_checksum_method_secretstore_get", ExactSpelling=true)]
    public static extern ushort uniffi_fentelix_core_checksum_method_secretstore_get();

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="uniffi_fentelix_core_checksum_method_secretstore_set", ExactSpelling=true)]
    public static extern ushort uniffi_fentelix_core_checksum_method_secretstore_set();

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="uniffi_fentelix_core_checksum_method_secretstore_delete", ExactSpelling=true)]
    public static extern ushort uniffi_fentelix_core_checksum_method_secretstore_delete();

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="uniffi_fentelix_core_checksum_method_notificationcore_fetch", ExactSpelling=true)]
    public static extern ushort uniffi_fentelix_core_checksum_method_notificationcore_fetch();

    /// <summary>
    /// Constructor checksums cover core_new and notificationcore_new, whose argument lists differ:
    /// Core takes a listener handle and NotificationCore does not.
    /// </summary>
    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="uniffi_fentelix_core_checksum_constructor_core_new", ExactSpelling=true)]
    public static extern ushort uniffi_fentelix_core_checksum_constructor_core_new();

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="uniffi_fentelix_core_checksum_constructor_notificationcore_new", ExactSpelling=true)]
    public static extern ushort uniffi_fentelix_core_checksum_constructor_notificationcore_new();

    /// <summary>
    /// Returns the contract number that uniffiCheckContractApiVersion compares with the bindings'
    /// constant. It takes no status, so a missing symbol shows up as a load failure rather than an
    /// error code.
    /// </summary>
    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    [DllImport("fentelix_core", EntryPoint="ffi_fentelix_core_uniffi_contract_version", ExactSpelling=true)]
    public static extern uint ffi_fentelix_core_uniffi_contract_version();
    
    /// <summary>
    /// Returns a second handle to the same Core. Each handle is released with its own call to
    /// uniffi_fentelix_core_fn_free_core, and a handle must not be used after it has been freed.
    /// </summary>
    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_clone_core")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial ulong uniffi_fentelix_core_fn_clone_core(ulong handle, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Releases one Core handle. Each handle from the constructor or from clone needs its own free,
    /// and no method may be called with a handle once it is freed.
    /// </summary>
    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_free_core")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial void uniffi_fentelix_core_fn_free_core(ulong handle, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Ownership of config passes to the library. listener and secrets are handles to foreign
    /// objects that the library calls through the registered tables and releases through their free
    /// slots. The returned handle is released with uniffi_fentelix_core_fn_free_core.
    /// </summary>
    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_constructor_core_new")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial ulong uniffi_fentelix_core_fn_constructor_core_new(RustBuffer config, ulong listener, ulong secrets, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Sends one action buffer to a Core. The action RustBuffer is handed over to the library, so
    /// the caller must not free it afterwards. Nothing is returned, and failure appears only in the
    /// status.
    /// </summary>
    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_method_core_action")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial void uniffi_fentelix_core_fn_method_core_action(ulong ptr, RustBuffer action, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// The returned buffer belongs to the caller, who frees it with
    /// ffi_fentelix_core_rustbuffer_free after reading it. Read it only when the status reports
    /// success.
    /// </summary>
    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_method_core_call_frame")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial RustBuffer uniffi_fentelix_core_fn_method_core_call_frame(ulong ptr, RustBuffer identity, ulong afterSeq, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Takes a RustBuffer describing the model, not a language-model handle. The buffer is consumed
    /// by the call like the other RustBuffer arguments here.
    /// </summary>
    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_method_core_set_rabbit_model")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial void uniffi_fentelix_core_fn_method_core_set_rabbit_model(ulong ptr, RustBuffer model, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Passes a topic buffer to the Core. The buffer is given up to the library, and any failure is
    /// reported through the status.
    /// </summary>
    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_method_core_subscribe")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial void uniffi_fentelix_core_fn_method_core_subscribe(ulong ptr, RustBuffer topic, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Mirror of subscribe with the same argument and ownership rules for the topic buffer.
    /// </summary>
    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_method_core_unsubscribe")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial void uniffi_fentelix_core_fn_method_core_unsubscribe(ulong ptr, RustBuffer topic, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// The library also exposes clone and free for listener handles. A cloned handle is a separate
    /// reference, and each one is released through its own free call.
    /// </summary>
    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_clone_corelistener")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial ulong uniffi_fentelix_core_fn_clone_corelistener(ulong handle, ref UniffiRustCallStatus _uniffi_out_err);

    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_free_corelistener")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial void uniffi_fentelix_core_fn_free_corelistener(ulong handle, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Calls on_state on a listener handle from the managed side, giving up the state buffer to the
    /// library in the process.
    /// </summary>
    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_method_corelistener_on_state")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial void uniffi_fentelix_core_fn_method_corelistener_on_state(ulong ptr, RustBuffer state, ref UniffiRustCallStatus _uniffi_out_err);

    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_clone_rabbitlanguagemodel")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial ulong uniffi_fentelix_core_fn_clone_rabbitlanguagemodel(ulong handle, ref UniffiRustCallStatus _uniffi_out_err);

    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_free_rabbitlanguagemodel")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial void uniffi_fentelix_core_fn_free_rabbitlanguagemodel(ulong handle, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Returns the model's info as a RustBuffer the caller owns and frees with
    /// ffi_fentelix_core_rustbuffer_free. Read it only when the status shows success.
    /// </summary>
    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_method_rabbitlanguagemodel_info")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial RustBuffer uniffi_fentelix_core_fn_method_rabbitlanguagemodel_info(ulong ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Passes a request buffer and a done handle of the rabbitmodelcompletion kind. The model
    /// reports its outcome through the completion entry points using that handle.
    /// </summary>
    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_method_rabbitlanguagemodel_generate")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial void uniffi_fentelix_core_fn_method_rabbitlanguagemodel_generate(ulong ptr, RustBuffer request, ulong done, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Completion handles follow the same clone and free rule as the other objects: one free per
    /// handle, and no use after it.
    /// </summary>
    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_clone_rabbitmodelcompletion")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial ulong uniffi_fentelix_core_fn_clone_rabbitmodelcompletion(ulong handle, ref UniffiRustCallStatus _uniffi_out_err);

    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_free_rabbitmodelcompletion")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial void uniffi_fentelix_core_fn_free_rabbitmodelcompletion(ulong handle, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Reports failure on a completion, giving up the error buffer to the library.
    /// </summary>
    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_method_rabbitmodelcompletion_fail")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial void uniffi_fentelix_core_fn_method_rabbitmodelcompletion_fail(ulong ptr, RustBuffer error, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Returns an sbyte that the caller turns back into a managed value. It is meaningful only when
    /// the status reports success.
    /// </summary>
    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_method_rabbitmodelcompletion_is_cancelled")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial sbyte uniffi_fentelix_core_fn_method_rabbitmodelcompletion_is_cancelled(ulong ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Delivers a text buffer to a completion; the buffer is consumed by the call.
    /// </summary>
    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_method_rabbitmodelcompletion_text")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial void uniffi_fentelix_core_fn_method_rabbitmodelcompletion_text(ulong ptr, RustBuffer text, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Passes two buffers, a name and its arguments. Both are consumed by the call, so neither may
    /// be freed by the caller afterwards.
    /// </summary>
    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_method_rabbitmodelcompletion_tool_call")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial void uniffi_fentelix_core_fn_method_rabbitmodelcompletion_tool_call(ulong ptr, RustBuffer name, RustBuffer arguments, ref UniffiRustCallStatus _uniffi_out_err);

    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_clone_secretstore")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial ulong uniffi_fentelix_core_fn_clone_secretstore(ulong handle, ref UniffiRustCallStatus _uniffi_out_err);

    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_free_secretstore")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial void uniffi_fentelix_core_fn_free_secretstore(ulong handle, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Reads from a secret store through the library. The key buffer is given up, and the returned
    /// RustBuffer belongs to the caller and is freed after reading.
    /// </summary>
    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_method_secretstore_get")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial RustBuffer uniffi_fentelix_core_fn_method_secretstore_get(ulong ptr, RustBuffer key, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Hands over both the key and the value buffer. On return the caller owns neither of them.
    /// </summary>
    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_method_secretstore_set")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial void uniffi_fentelix_core_fn_method_secretstore_set(ulong ptr, RustBuffer key, RustBuffer value, ref UniffiRustCallStatus _uniffi_out_err);

    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_method_secretstore_delete")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial void uniffi_fentelix_core_fn_method_secretstore_delete(ulong ptr, RustBuffer key, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// NotificationCore handles are counted like Core handles: every clone needs a matching free.
    /// </summary>
    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_clone_notificationcore")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial ulong uniffi_fentelix_core_fn_clone_notificationcore(ulong handle, ref UniffiRustCallStatus _uniffi_out_err);

    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_free_notificationcore")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial void uniffi_fentelix_core_fn_free_notificationcore(ulong handle, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Unlike Core, this takes no listener, only a secret-store handle. The returned handle is
    /// released with uniffi_fentelix_core_fn_free_notificationcore.
    /// </summary>
    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_constructor_notificationcore_new")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial ulong uniffi_fentelix_core_fn_constructor_notificationcore_new(RustBuffer config, ulong secrets, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Takes room and event ids as two buffers and returns a caller-owned RustBuffer. That buffer
    /// is read only on success and freed after use.
    /// </summary>
    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_method_notificationcore_fetch")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial RustBuffer uniffi_fentelix_core_fn_method_notificationcore_fetch(ulong ptr, RustBuffer roomId, RustBuffer eventId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Takes a data directory buffer and returns its answer as an sbyte. Check the status first,
    /// because on failure the returned byte carries no meaning.
    /// </summary>
    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_func_car_messages_on")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial sbyte uniffi_fentelix_core_fn_func_car_messages_on(RustBuffer dataDir, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// pages is unsigned, so negative counts cannot be expressed. The returned buffer is owned by
    /// the caller.
    /// </summary>
    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_func_document_pages_text")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial RustBuffer uniffi_fentelix_core_fn_func_document_pages_text(uint pages, ref UniffiRustCallStatus _uniffi_out_err);

    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_func_emoji_catalogue")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial RustBuffer uniffi_fentelix_core_fn_func_emoji_catalogue(RustBuffer query, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Reads from a data directory and returns a caller-owned RustBuffer. The dataDir buffer is
    /// given up to the library.
    /// </summary>
    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_func_interface_scale")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial RustBuffer uniffi_fentelix_core_fn_func_interface_scale(RustBuffer dataDir, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// percent is a plain uint rather than a buffer, so nothing is given up here. The returned text
    /// buffer must be freed by the caller.
    /// </summary>
    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_func_interface_scale_text")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial RustBuffer uniffi_fentelix_core_fn_func_interface_scale_text(uint percent, ref UniffiRustCallStatus _uniffi_out_err);

    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_func_launch_at_startup_choice")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial RustBuffer uniffi_fentelix_core_fn_func_launch_at_startup_choice(RustBuffer dataDir, ref UniffiRustCallStatus _uniffi_out_err);

    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_func_launch_at_startup_on")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial sbyte uniffi_fentelix_core_fn_func_launch_at_startup_on(RustBuffer dataDir, ref UniffiRustCallStatus _uniffi_out_err);

    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_func_location_places")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial RustBuffer uniffi_fentelix_core_fn_func_location_places(RustBuffer here, RustBuffer found, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Takes no input at all and returns a caller-owned buffer. It can still fail, so the status
    /// must be checked.
    /// </summary>
    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_func_no_keyring_words")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial RustBuffer uniffi_fentelix_core_fn_func_no_keyring_words(ref UniffiRustCallStatus _uniffi_out_err);

    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_func_notification_preview_of")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial RustBuffer uniffi_fentelix_core_fn_func_notification_preview_of(RustBuffer dataDir, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Both the currentIso and raw buffers are consumed. The returned buffer is read only after a
    /// successful status and then freed.
    /// </summary>
    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_func_phone_apply_input")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial RustBuffer uniffi_fentelix_core_fn_func_phone_apply_input(RustBuffer currentIso, RustBuffer raw, ref UniffiRustCallStatus _uniffi_out_err);

    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_func_phone_compose_e164")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial RustBuffer uniffi_fentelix_core_fn_func_phone_compose_e164(RustBuffer iso, RustBuffer national, ref UniffiRustCallStatus _uniffi_out_err);

    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_func_phone_countries_matching")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial RustBuffer uniffi_fentelix_core_fn_func_phone_countries_matching(RustBuffer query, ref UniffiRustCallStatus _uniffi_out_err);

    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_func_phone_country")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial RustBuffer uniffi_fentelix_core_fn_func_phone_country(RustBuffer iso, ref UniffiRustCallStatus _uniffi_out_err);

    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_func_phone_default_country_from_languages")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial RustBuffer uniffi_fentelix_core_fn_func_phone_default_country_from_languages(RustBuffer languages, ref UniffiRustCallStatus _uniffi_out_err);

    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_func_phone_format_national")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial RustBuffer uniffi_fentelix_core_fn_func_phone_format_national(RustBuffer iso, RustBuffer raw, ref UniffiRustCallStatus _uniffi_out_err);

    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_func_phone_national_hint")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial RustBuffer uniffi_fentelix_core_fn_func_phone_national_hint(RustBuffer iso, ref UniffiRustCallStatus _uniffi_out_err);

    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_func_demo_location")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial RustBuffer uniffi_fentelix_core_fn_func_demo_location(RustBuffer languages, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// utcOffsetMinutes is signed, so a zone five hours behind UTC passes -300 and one two hours
    /// ahead passes 120. The three RustBuffer arguments are given up to the library.
    /// </summary>
    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_func_demo_plans")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial RustBuffer uniffi_fentelix_core_fn_func_demo_plans(RustBuffer channel, RustBuffer current, int utcOffsetMinutes, RustBuffer languages, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Takes the same signed minute offset as demo_plans, together with a languages buffer that is
    /// consumed by the call.
    /// </summary>
    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_func_demo_screens")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial RustBuffer uniffi_fentelix_core_fn_func_demo_screens(int utcOffsetMinutes, RustBuffer languages, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Returns nothing; the dir buffer is consumed, and only the status shows whether the call
    /// succeeded.
    /// </summary>
    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_func_set_demo_pictures")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial void uniffi_fentelix_core_fn_func_set_demo_pictures(RustBuffer dir, ref UniffiRustCallStatus _uniffi_out_err);

    [LibraryImport("fentelix_core", EntryPoint = "uniffi_fentelix_core_fn_func_notification_retryable")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial sbyte uniffi_fentelix_core_fn_func_notification_retryable(RustBuffer message, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Allocates a buffer of size bytes in the library's own allocator. Such buffers must be
    /// released with ffi_fentelix_core_rustbuffer_free, never by managed memory routines.
    /// </summary>
    [LibraryImport("fentelix_core", EntryPoint = "ffi_fentelix_core_rustbuffer_alloc")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial RustBuffer ffi_fentelix_core_rustbuffer_alloc(ulong size, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Turns a ForeignBytes view into a library-owned RustBuffer. The result is released like any
    /// other RustBuffer, through ffi_fentelix_core_rustbuffer_free.
    /// </summary>
    [LibraryImport("fentelix_core", EntryPoint = "ffi_fentelix_core_rustbuffer_from_bytes")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial RustBuffer ffi_fentelix_core_rustbuffer_from_bytes(ForeignBytes bytes, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Releases a buffer the caller owns. Buffers already handed to the library as arguments must
    /// not be passed here, or they would be released twice.
    /// </summary>
    [LibraryImport("fentelix_core", EntryPoint = "ffi_fentelix_core_rustbuffer_free")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial void ffi_fentelix_core_rustbuffer_free(RustBuffer buf, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Grows buf by at least additional bytes and returns the buffer to use from then on. The buf
    /// passed in must not be used or freed after the call.
    /// </summary>
    [LibraryImport("fentelix_core", EntryPoint = "ffi_fentelix_core_rustbuffer_reserve")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial RustBuffer ffi_fentelix_core_rustbuffer_reserve(RustBuffer buf, ulong additional, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Reads the result of a finished u8 future. Call it only after the continuation has reported
    /// ready, check the status, and free the handle afterwards.
    /// </summary>
    [LibraryImport("fentelix_core", EntryPoint = "ffi_fentelix_core_rust_future_complete_u8")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial byte ffi_fentelix_core_rust_future_complete_u8(ulong handle, ref UniffiRustCallStatus _uniffi_out_err);

    [LibraryImport("fentelix_core", EntryPoint = "ffi_fentelix_core_rust_future_complete_i8")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial sbyte ffi_fentelix_core_rust_future_complete_i8(ulong handle, ref UniffiRustCallStatus _uniffi_out_err);

    [LibraryImport("fentelix_core", EntryPoint = "ffi_fentelix_core_rust_future_complete_u16")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial ushort ffi_fentelix_core_rust_future_complete_u16(ulong handle, ref UniffiRustCallStatus _uniffi_out_err);

    [LibraryImport("fentelix_core", EntryPoint = "ffi_fentelix_core_rust_future_complete_i16")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial short ffi_fentelix_core_rust_future_complete_i16(ulong handle, ref UniffiRustCallStatus _uniffi_out_err);

    [LibraryImport("fentelix_core", EntryPoint = "ffi_fentelix_core_rust_future_complete_u32")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial uint ffi_fentelix_core_rust_future_complete_u32(ulong handle, ref UniffiRustCallStatus _uniffi_out_err);

    [LibraryImport("fentelix_core", EntryPoint = "ffi_fentelix_core_rust_future_complete_i32")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial int ffi_fentelix_core_rust_future_complete_i32(ulong handle, ref UniffiRustCallStatus _uniffi_out_err);

    [LibraryImport("fentelix_core", EntryPoint = "ffi_fentelix_core_rust_future_complete_u64")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial ulong ffi_fentelix_core_rust_future_complete_u64(ulong handle, ref UniffiRustCallStatus _uniffi_out_err);

    [LibraryImport("fentelix_core", EntryPoint = "ffi_fentelix_core_rust_future_complete_i64")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial long ffi_fentelix_core_rust_future_complete_i64(ulong handle, ref UniffiRustCallStatus _uniffi_out_err);

    [LibraryImport("fentelix_core", EntryPoint = "ffi_fentelix_core_rust_future_complete_f32")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial float ffi_fentelix_core_rust_future_complete_f32(ulong handle, ref UniffiRustCallStatus _uniffi_out_err);

    [LibraryImport("fentelix_core", EntryPoint = "ffi_fentelix_core_rust_future_complete_f64")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial double ffi_fentelix_core_rust_future_complete_f64(ulong handle, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// The returned buffer belongs to the caller and is released with
    /// ffi_fentelix_core_rustbuffer_free once it has been read.
    /// </summary>
    [LibraryImport("fentelix_core", EntryPoint = "ffi_fentelix_core_rust_future_complete_rust_buffer")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial RustBuffer ffi_fentelix_core_rust_future_complete_rust_buffer(ulong handle, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Yields no value and only fills the status, which tells whether the void future succeeded,
    /// failed or was cancelled.
    /// </summary>
    [LibraryImport("fentelix_core", EntryPoint = "ffi_fentelix_core_rust_future_complete_void")]

    [UnmanagedCallConv(CallConvs = [typeof(CallConvCdecl)])]
    public static partial void ffi_fentelix_core_rust_future_complete_void(ulong handle, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// An exception thrown here reaches the first caller as a TypeInitializationException wrapping
    /// the contract or checksum exception. Every later use of this class in the same process fails
    /// the same way, because the runtime does not rerun a failed type initializer.
    /// </summary>
    static _UniFFILib() {
        // The version check runs before the checksums. That way a library built for another
        // contract fails with the version message rather than at whichever checksum first differs.
        uniffiCheckContractApiVersion();
        // Checksums run before registration, so no callback table is handed to a library whose
        // signatures do not match these declarations.
        uniffiCheckApiChecksums();
        // Registration must come before any call that hands the library a listener, model or
        // secret-store handle, because the library calls those objects through the registered
        // tables. Doing it here makes that order hold: calling
        // uniffi_fentelix_core_fn_constructor_core_new touches this class first, so this
        // constructor has already run.
        UniffiCallbackInterfaceCoreListener.Register();
        UniffiCallbackInterfaceRabbitLanguageModel.Register();
        UniffiCallbackInterfaceSecretStore.Register();
        
    }

    /// <summary>
    /// Compares the bindings' contract constant with the number the library reports. For example,
    /// if the library returns 29, the exception reads expected `30`, library returned `29`, and
    /// initialisation stops.
    /// </summary>
    private static void uniffiCheckContractApiVersion() {
        // Get the bindings contract version from our ComponentInterface
        const uint bindings_contract_version = 30;
        // Get the scaffolding contract version by calling into the dylib
        var scaffolding_contract_version = ffi_fentelix_core_uniffi_contract_version();
        if (bindings_contract_version != scaffolding_contract_version) {
            throw new UniffiContractVersionException($"FenteLix.Core: uniffi bindings expected version `{bindings_contract_version}`, library returned `{scaffolding_contract_version}`");
        }
    }

    /// <summary>
    /// Checks each exported item in turn, in the order written. The first mismatch throws and the
    /// rest are not examined. On a mismatch the checksum function is called a second time to put
    /// the library's value into the message.
    /// </summary>
    private static void uniffiCheckApiChecksums() {
        // If the library reported 2358 here, the message would name car_messages_on with expected
        // 2359 and returned 2358, and no later item would be checked.
        if (uniffi_fentelix_core_checksum_func_car_messages_on() != 2359) {
            throw new UniffiContractChecksumException("FenteLix.Core: uniffi bindings expected function `uniffi_fentelix_core_checksum_func_car_messages_on` checksum `2359`, library returned `" + uniffi_fentelix_core_checksum_func_car_messages_on() + "`");
        }
        if (uniffi_fentelix_core_checksum_func_document_pages_text() != 27845) {
            throw new UniffiContractChecksumException("FenteLix.Core: uniffi bindings expected function `uniffi_fentelix_core_checksum_func_document_pages_text` checksum `27845`, library returned `" + uniffi_fentelix_core_checksum_func_document_pages_text() + "`");
        }
        if (uniffi_fentelix_core_checksum_func_emoji_catalogue() != 7220) {
            throw new UniffiContractChecksumException("FenteLix.Core: uniffi bindings expected function `uniffi_fentelix_core_checksum_func_emoji_catalogue` checksum `7220`, library returned `" + uniffi_fentelix_core_checksum_func_emoji_catalogue() + "`");
        }
        if (uniffi_fentelix_core_checksum_func_interface_scale() != 41923) {
            throw new UniffiContractChecksumException("FenteLix.Core: uniffi bindings expected function `uniffi_fentelix_core_checksum_func_interface_scale` checksum `41923`, library returned `" + uniffi_fentelix_core_checksum_func_interface_scale() + "`");
        }
        if (uniffi_fentelix_core_checksum_func_interface_scale_text() != 27576) {
            throw new UniffiContractChecksumException("FenteLix.Core: uniffi bindings expected function `uniffi_fentelix_core_checksum_func_interface_scale_text` checksum `27576`, library returned `" + uniffi_fentelix_core_checksum_func_interface_scale_text() + "`");
        }
        if (uniffi_fentelix_core_checksum_func_launch_at_startup_choice() != 4595) {
            throw new UniffiContractChecksumException("FenteLix.Core: uniffi bindings expected function `uniffi_fentelix_core_checksum_func_launch_at_startup_choice` checksum `4595`, library returned `" + uniffi_fentelix_core_checksum_func_launch_at_startup_choice() + "`");
        }
        if (uniffi_fentelix_core_checksum_func_launch_at_startup_on() != 64986) {
            throw new UniffiContractChecksumException("FenteLix.Core: uniffi bindings expected function `uniffi_fentelix_core_checksum_func_launch_at_startup_on` checksum `64986`, library returned `" + uniffi_fentelix_core_checksum_func_launch_at_startup_on() + "`");
        }
        if (uniffi_fentelix_core_checksum_func_location_places() != 15356) {
            throw new UniffiContractChecksumException("FenteLix.Core: uniffi bindings expected function `uniffi_fentelix_core_checksum_func_location_places` checksum `15356`, library returned `" + uniffi_fentelix_core_checksum_func_location_places() + "`");
        }
        if (uniffi_fentelix_core_checksum_func_no_keyring_words() != 12810) {
            throw new UniffiContractChecksumException("FenteLix.Core: uniffi bindings expected function `uniffi_fentelix_core_checksum_func_no_keyring_words` checksum `12810`, library returned `" + uniffi_fentelix_core_checksum_func_no_keyring_words() + "`");
        }
        if (uniffi_fentelix_core_checksum_func_notification_preview_of() != 32818) {
            throw new UniffiContractChecksumException("FenteLix.Core: uniffi bindings expected function `uniffi_fentelix_core_checksum_func_notification_preview_of` checksum `32818`, library returned `" + uniffi_fentelix_core_checksum_func_notification_preview_of() + "`");
        }
        if (uniffi_fentelix_core_checksum_func_phone_apply_input() != 34348) {
            throw new UniffiContractChecksumException("FenteLix.Core: uniffi bindings expected function `uniffi_fentelix_core_checksum_func_phone_apply_input` checksum `34348`, library returned `" + uniffi_fentelix_core_checksum_func_phone_apply_input() + "`");
        }
        if (uniffi_fentelix_core_checksum_func_phone_compose_e164() != 17513) {
            throw new UniffiContractChecksumException("FenteLix.Core: uniffi bindings expected function `uniffi_fentelix_core_checksum_func_phone_compose_e164` checksum `17513`, library returned `" + uniffi_fentelix_core_checksum_func_phone_compose_e164() + "`");
        }
        if (uniffi_fentelix_core_checksum_func_phone_countries_matching() != 1704) {
            throw new UniffiContractChecksumException("FenteLix.Core: uniffi bindings expected function `uniffi_fentelix_core_checksum_func_phone_countries_matching` checksum `1704`, library returned `" + uniffi_fentelix_core_checksum_func_phone_countries_matching() + "`");
        }
        if (uniffi_fentelix_core_checksum_func_phone_country() != 52652) {
            throw new UniffiContractChecksumException("FenteLix.Core: uniffi bindings expected function `uniffi_fentelix_core_checksum_func_phone_country` checksum `52652`, library returned `" + uniffi_fentelix_core_checksum_func_phone_country() + "`");
        }
        if (uniffi_fentelix_core_checksum_func_phone_default_country_from_languages() != 47868) {
            throw new UniffiContractChecksumException("FenteLix.Core: uniffi bindings expected function `uniffi_fentelix_core_checksum_func_phone_default_country_from_languages` checksum `47868`, library returned `" + uniffi_fentelix_core_checksum_func_phone_default_country_from_languages() + "`");
        }
        if (uniffi_fentelix_core_checksum_func_phone_format_national() != 3568) {
            throw new UniffiContractChecksumException("FenteLix.Core: uniffi bindings expected function `uniffi_fentelix_core_checksum_func_phone_format_national` checksum `3568`, library returned `" + uniffi_fentelix_core_checksum_func_phone_format_national() + "`");
        }
        if (uniffi_fentelix_core_checksum_func_phone_national_hint() != 29081) {
            throw new UniffiContractChecksumException("FenteLix.Core: uniffi bindings expected function `uniffi_fentelix_core_checksum_func_phone_national_hint` checksum `29081`, library returned `" + uniffi_fentelix_core_checksum_func_phone_national_hint() + "`");
        }
        if (uniffi_fentelix_core_checksum_func_demo_location() != 54720) {
            throw new UniffiContractChecksumException("FenteLix.Core: uniffi bindings expected function `uniffi_fentelix_core_checksum_func_demo_location` checksum `54720`, library returned `" + uniffi_fentelix_core_checksum_func_demo_location() + "`");
        }
        if (uniffi_fentelix_core_checksum_func_demo_plans() != 457) {
            throw new UniffiContractChecksumException("FenteLix.Core: uniffi bindings expected function `uniffi_fentelix_core_checksum_func_demo_plans` checksum `457`, library returned `" + uniffi_fentelix_core_checksum_func_demo_plans() + "`");
        }
        if (uniffi_fentelix_core_checksum_func_demo_screens() != 61257) {
            throw new UniffiContractChecksumException("FenteLix.Core: uniffi bindings expected function `uniffi_fentelix_core_checksum_func_demo_screens` checksum `61257`, library returned `" + uniffi_fentelix_core_checksum_func_demo_screens() + "`");
        }
        if (uniffi_fentelix_core_checksum_func_set_demo_pictures() != 34524) {
            throw new UniffiContractChecksumException("FenteLix.Core: uniffi bindings expected function `uniffi_fentelix_core_checksum_func_set_demo_pictures` checksum `34524`, library returned `" + uniffi_fentelix_core_checksum_func_set_demo_pictures() + "`");
        }
        if (uniffi_fentelix_core_checksum_func_notification_retryable() != 17741) {
            throw new UniffiContractChecksumException("FenteLix.Core: uniffi bindings expected function `uniffi_fentelix_core_checksum_func_notification_retryable` checksum `17741`, library returned `" + uniffi_fentelix_core_checksum_func_notification_retryable() + "`");
        }
        // Core method checksums follow the free functions. Changing any Core method's parameters
        // means updating both the library and the expected numbers together.
        if (uniffi_fentelix_core_checksum_method_core_action() != 43899) {
            throw new UniffiContractChecksumException("FenteLix.Core: uniffi bindings expected function `uniffi_fentelix_core_checksum_method_core_action` checksum `43899`, library returned `" + uniffi_fentelix_core_checksum_method_core_action() + "`");
        }
        if (uniffi_fentelix_core_checksum_method_core_call_frame() != 23232) {
            throw new UniffiContractChecksumException("FenteLix.Core: uniffi bindings expected function `uniffi_fentelix_core_checksum_method_core_call_frame` checksum `23232`, library returned `" + uniffi_fentelix_core_checksum_method_core_call_frame() + "`");
        }
        if (uniffi_fentelix_core_checksum_method_core_set_rabbit_model() != 30344) {
            throw new UniffiContractChecksumException("FenteLix.Core: uniffi bindings expected function `uniffi_fentelix_core_checksum_method_core_set_rabbit_model` checksum `30344`, library returned `" + uniffi_fentelix_core_checksum_method_core_set_rabbit_model() + "`");
        }
        if (uniffi_fentelix_core_checksum_method_core_subscribe() != 12640) {
            throw new UniffiContractChecksumException("FenteLix.Core: uniffi bindings expected function `uniffi_fentelix_core_checksum_method_core_subscribe` checksum `12640`, library returned `" + uniffi_fentelix_core_checksum_method_core_subscribe() + "`");
        }
        if (uniffi_fentelix_core_checksum_method_core_unsubscribe() != 39098) {
            throw new UniffiContractChecksumException("FenteLix.Core: uniffi bindings expected function `uniffi_fentelix_core_checksum_method_core_unsubscribe` checksum `39098`, library returned `" + uniffi_fentelix_core_checksum_method_core_unsubscribe() + "`");
        }
        // This check covers the listener callback. It must agree with the delegate shape used to
        // fill the listener table, since the library calls that slot directly.
        if (uniffi_fentelix_core_checksum_method_corelistener_on_state() != 56495) {
            throw new UniffiContractChecksumException("FenteLix.Core: uniffi bindings expected function `uniffi_fentelix_core_checksum_method_corelistener_on_state` checksum `56495`, library returned `" + uniffi_fentelix_core_checksum_method_corelistener_on_state() + "`");
        }
        if (uniffi_fentelix_core_checksum_method_rabbitlanguagemodel_info() != 27633) {
            throw new UniffiContractChecksumException("FenteLix.Core: uniffi bindings expected function `uniffi_fentelix_core_checksum_method_rabbitlanguagemodel_info` checksum `27633`, library returned `" + uniffi_fentelix_core_checksum_method_rabbitlanguagemodel_info() + "`");
        }
        if (uniffi_fentelix_core_checksum_method_rabbitlanguagemodel_generate() != 29124) {
            throw new UniffiContractChecksumException("FenteLix.Core: uniffi bindings expected function `uniffi_fentelix_core_checksum_method_rabbitlanguagemodel_generate` checksum `29124`, library returned `" + uniffi_fentelix_core_checksum_method_rabbitlanguagemodel_generate() + "`");
        }
        if (uniffi_fentelix_core_checksum_method_rabbitmodelcompletion_fail() != 16407) {
            throw new UniffiContractChecksumException("FenteLix.Core: uniffi bindings expected function `uniffi_fentelix_core_checksum_method_rabbitmodelcompletion_fail` checksum `16407`, library returned `" + uniffi_fentelix_core_checksum_method_rabbitmodelcompletion_fail() + "`");
        }
        if (uniffi_fentelix_core_checksum_method_rabbitmodelcompletion_is_cancelled() != 45919) {
            throw new UniffiContractChecksumException("FenteLix.Core: uniffi bindings expected function `uniffi_fentelix_core_checksum_method_rabbitmodelcompletion_is_cancelled` checksum `45919`, library returned `" + uniffi_fentelix_core_checksum_method_rabbitmodelcompletion_is_cancelled() + "`");
        }
        if (uniffi_fentelix_core_checksum_method_rabbitmodelcompletion_text() != 39358) {
            throw new UniffiContractChecksumException("FenteLix.Core: uniffi bindings expected function `uniffi_fentelix_core_checksum_method_rabbitmodelcompletion_text` checksum `39358`, library returned `" + uniffi_fentelix_core_checksum_method_rabbitmodelcompletion_text() + "`");
        }
        if (uniffi_fentelix_core_checksum_method_rabbitmodelcompletion_tool_call() != 1190) {
            throw new UniffiContractChecksumException("FenteLix.Core: uniffi bindings expected function `uniffi_fentelix_core_checksum_method_rabbitmodelcompletion_tool_call` checksum `1190`, library returned `" + uniffi_fentelix_core_checksum_method_rabbitmodelcompletion_tool_call() + "`");
        }
        if (uniffi_fentelix_core_checksum_method_secretstore_get() != 26908) {
            throw new UniffiContractChecksumException("FenteLix.Core: uniffi bindings expected function `uniffi_fentelix_core_checksum_method_secretstore_get` checksum `26908`, library returned `" + uniffi_fentelix_core_checksum_method_secretstore_get() + "`");
        }
        if (uniffi_fentelix_core_checksum_method_secretstore_set() != 22373) {
            throw new UniffiContractChecksumException("FenteLix.Core: uniffi bindings expected function `uniffi_fentelix_core_checksum_method_secretstore_set` checksum `22373`, library returned `" + uniffi_fentelix_core_checksum_method_secretstore_set() + "`");
        }
        if (uniffi_fentelix_core_checksum_method_secretstore_delete() != 29243) {
            throw new UniffiContractChecksumException("FenteLix.Core: uniffi bindings expected function `uniffi_fentelix_core_checksum_method_secretstore_delete` checksum `29243`, library returned `" + uniffi_fentelix_core_checksum_method_secretstore_delete() + "`");
        }
        if (uniffi_fentelix_core_checksum_method_notificationcore_fetch() != 21817) {
            throw new UniffiContractChecksumException("FenteLix.Core: uniffi bindings expected function `uniffi_fentelix_core_checksum_method_notificationcore_fetch` checksum `21817`, library returned `" + uniffi_fentelix_core_checksum_method_notificationcore_fetch() + "`");
        }
        // Constructor checksums come last. A mismatch here stops initialisation before any Core or
        // NotificationCore could be built.
        if (uniffi_fentelix_core_checksum_constructor_core_new() != 46308) {
            throw new UniffiContractChecksumException("FenteLix.Core: uniffi bindings expected function `uniffi_fentelix_core_checksum_constructor_core_new` checksum `46308`, library returned `" + uniffi_fentelix_core_checksum_constructor_core_new() + "`");
        }
        if (uniffi_fentelix_core_checksum_constructor_notificationcore_new() != 44063) {
            throw new UniffiContractChecksumException("FenteLix.Core: uniffi bindings expected function `uniffi_fentelix_core_checksum_constructor_notificationcore_new` checksum `44063`, library returned `" + uniffi_fentelix_core_checksum_constructor_notificationcore_new() + "`");
        }
        
    }

    /// <summary>
    /// Shape of the clone slot in every vtable: given a foreign handle, it returns a second handle
    /// for the same object. That handle is released later through the free slot. When a delegate
    /// like this is passed to the library as a function pointer, the delegate instance must stay
    /// reachable so the garbage collector does not reclaim it while the library can still call it.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate ulong UniffiCallbackInterfaceClone(ulong handle);

    /// <summary>
    /// Shape of a listener method that receives a state buffer. The library passes uniffiOutReturn
    /// as a pointer for any return value, and the method reports failure by writing into the status
    /// rather than by throwing across the boundary.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void UniffiCallbackInterfaceCoreListenerMethod0(
        ulong uniffiHandle,
        RustBuffer state,
        IntPtr uniffiOutReturn,
        ref UniffiRustCallStatus _uniffi_out_err
    );

    /// <summary>
    /// Shape of the free slot: the library calls it once for each foreign handle it is done with.
    /// After that call the handle must not be resolved again.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void UniffiCallbackInterfaceFree(
        ulong handle
    );

    /// <summary>
    /// A language-model method that takes no arguments beyond the handle. Its result is written
    /// through uniffiOutReturn, and failure goes into the status.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void UniffiCallbackInterfaceRabbitLanguageModelMethod0(
        ulong uniffiHandle,
        IntPtr uniffiOutReturn,
        ref UniffiRustCallStatus _uniffi_out_err
    );

    /// <summary>
    /// done arrives as a bare handle. It is the ptr argument for the rabbitmodelcompletion entry
    /// points, and it is released with uniffi_fentelix_core_fn_free_rabbitmodelcompletion once
    /// it is no longer needed.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void UniffiCallbackInterfaceRabbitLanguageModelMethod1(
        ulong uniffiHandle,
        RustBuffer request,
        ulong done,
        IntPtr uniffiOutReturn,
        ref UniffiRustCallStatus _uniffi_out_err
    );

    /// <summary>
    /// A secret-store method taking one key buffer. Any result is written through uniffiOutReturn,
    /// and errors are reported through the status.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void UniffiCallbackInterfaceSecretStoreMethod0(
        ulong uniffiHandle,
        RustBuffer key,
        IntPtr uniffiOutReturn,
        ref UniffiRustCallStatus _uniffi_out_err
    );

    /// <summary>
    /// A secret-store method taking a key and a value buffer. Both arrive from the library, and
    /// failure is signalled through the status.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void UniffiCallbackInterfaceSecretStoreMethod1(
        ulong uniffiHandle,
        RustBuffer key,
        RustBuffer value,
        IntPtr uniffiOutReturn,
        ref UniffiRustCallStatus _uniffi_out_err
    );

    /// <summary>
    /// Same shape as SecretStoreMethod0, with a key buffer and an out-return pointer. It fills a
    /// separate table slot, so the two delegates are not interchangeable.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void UniffiCallbackInterfaceSecretStoreMethod2(
        ulong uniffiHandle,
        RustBuffer key,
        IntPtr uniffiOutReturn,
        ref UniffiRustCallStatus _uniffi_out_err
    );

    /// <summary>
    /// Completion callbacks for foreign async work: the foreign side calls one with the
    /// callbackData it was given and a result struct holding the value and status. The suffix must
    /// match the value type the library expects.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void UniffiForeignFutureCompleteF32(ulong callbackData, UniffiForeignFutureResultF32 result);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void UniffiForeignFutureCompleteF64(ulong callbackData, UniffiForeignFutureResultF64 result);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void UniffiForeignFutureCompleteI16(ulong callbackData, UniffiForeignFutureResultI16 result);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void UniffiForeignFutureCompleteI32(ulong callbackData, UniffiForeignFutureResultI32 result);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void UniffiForeignFutureCompleteI64(ulong callbackData, UniffiForeignFutureResultI64 result);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void UniffiForeignFutureCompleteI8(ulong callbackData, UniffiForeignFutureResultI8 result);

    /// <summary>
    /// Buffer-typed completion. The RustBuffer inside the result is handed to the library together
    /// with the status.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void UniffiForeignFutureCompleteRustBuffer(ulong callbackData, UniffiForeignFutureResultRustBuffer result);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void UniffiForeignFutureCompleteU16(ulong callbackData, UniffiForeignFutureResultU16 result);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void UniffiForeignFutureCompleteU32(ulong callbackData, UniffiForeignFutureResultU32 result);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void UniffiForeignFutureCompleteU64(ulong callbackData, UniffiForeignFutureResultU64 result);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void UniffiForeignFutureCompleteU8(ulong callbackData, UniffiForeignFutureResultU8 result);

    /// <summary>
    /// Completion for work with no value; its result struct carries only the status.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void UniffiForeignFutureCompleteVoid(ulong callbackData, UniffiForeignFutureResultVoid result);

    /// <summary>
    /// Called with a handle when the library no longer needs a foreign future, so the foreign side
    /// can release whatever it keeps for that handle.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void UniffiForeignFutureDroppedCallback(ulong handle);

    /// <summary>
    /// Pairs a foreign future handle with an unmanaged pointer to its drop callback. Sequential
    /// layout keeps the fields in the order the library reads them.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct UniffiForeignFutureDroppedCallbackStruct
    {
        /// <summary>
        /// Handle that is passed back to free when the future is dropped.
        /// </summary>
        public ulong handle;
        public IntPtr free;
    }

    /// <summary>
    /// Each result struct places returnValue before callStatus in sequential layout. Reordering the
    /// fields would change the offsets the library reads.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct UniffiForeignFutureResultF32
    {
        public float returnValue;
        public UniffiRustCallStatus callStatus;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct UniffiForeignFutureResultF64
    {
        public double returnValue;
        public UniffiRustCallStatus callStatus;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct UniffiForeignFutureResultI16
    {
        public short returnValue;
        public UniffiRustCallStatus callStatus;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct UniffiForeignFutureResultI32
    {
        public int returnValue;
        public UniffiRustCallStatus callStatus;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct UniffiForeignFutureResultI64
    {
        public long returnValue;
        public UniffiRustCallStatus callStatus;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct UniffiForeignFutureResultI8
    {
        public sbyte returnValue;
        public UniffiRustCallStatus callStatus;
    }

    /// <summary>
    /// The returnValue buffer in this struct is owned by whoever receives the struct, and it is
    /// released after reading.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct UniffiForeignFutureResultRustBuffer
    {
        public RustBuffer returnValue;
        public UniffiRustCallStatus callStatus;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct UniffiForeignFutureResultU16
    {
        public ushort returnValue;
        public UniffiRustCallStatus callStatus;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct UniffiForeignFutureResultU32
    {
        public uint returnValue;
        public UniffiRustCallStatus callStatus;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct UniffiForeignFutureResultU64
    {
        public ulong returnValue;
        public UniffiRustCallStatus callStatus;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct UniffiForeignFutureResultU8
    {
        public byte returnValue;
        public UniffiRustCallStatus callStatus;
    }

    /// <summary>
    /// Has no returnValue field, so the struct holds only the status of the void completion.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct UniffiForeignFutureResultVoid
    {
        public UniffiRustCallStatus callStatus;
    }

    /// <summary>
    /// Continuation invoked by a future poll with the callbackData the caller supplied and a poll
    /// result saying whether to call complete or poll again. As with every delegate passed as a
    /// function pointer, the instance must stay reachable until the library can no longer call it.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void UniffiRustFutureContinuationCallback(ulong data, sbyte pollResult);

    /// <summary>
    /// Layout of the listener table: free, clone, then onState, each an unmanaged function pointer.
    /// The library reads slots by position, so fields must not be reordered or removed, and the
    /// struct must stay valid after registration.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct UniffiVTableCallbackInterfaceCoreListener
    {
        public IntPtr uniffiFree;
        public IntPtr uniffiClone;
        public IntPtr onState;
    }

    /// <summary>
    /// Language-model table: free and clone first, then info and generate. Slot order is part of
    /// the layout the library reads, and a null or stale pointer in any slot would be called as a
    /// function.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct UniffiVTableCallbackInterfaceRabbitLanguageModel
    {
        public IntPtr uniffiFree;
        public IntPtr uniffiClone;
        public IntPtr info;
        public IntPtr generate;
    }

    /// <summary>
    /// Secret-store table with free, clone, get, set and delete in that order. Every slot must hold
    /// a callable pointer for as long as the library keeps secret-store handles.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct UniffiVTableCallbackInterfaceSecretStore
    {
        public IntPtr uniffiFree;
        public IntPtr uniffiClone;
        public IntPtr get;
        public IntPtr set;
        public IntPtr delete;
    }
}
}
