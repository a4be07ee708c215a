/*
 * Serializes string-to-string dictionaries into a big-endian buffer and exposes a set of static
 * wrappers over native functions. The dictionary converter writes a count followed by key/value
 * pairs, measures the bytes that layout needs, and reads it back. Every wrapper follows the same
 * path: it lowers each argument with a matching converter, runs the native function inside
 * `_UniffiHelpers.RustCall` with a status passed by reference, and lifts the raw result into a
 * managed value. The wrappers keep no state, so they can be called in any order.
 */
using System;
using System.Collections.Generic;
namespace FenteLix.Core {
/// <summary>
/// The wire layout is a 4-byte count, then each key immediately followed by its value, with both
/// encoded by `FfiConverterString`. `Read`, `Write` and `AllocationSize` must agree on this layout.
/// </summary>
class FfiConverterDictionaryStringString: FfiConverterRustBuffer<Dictionary<string, string>> {
    /// <summary>
    /// This single shared instance is enough because the converter holds no fields.
    /// </summary>
    public static FfiConverterDictionaryStringString INSTANCE = new FfiConverterDictionaryStringString();

    /// <summary>
    /// Reads the count first and uses it both to size the dictionary and to bound the loop. A
    /// negative count makes the `Dictionary` constructor throw `ArgumentOutOfRangeException`.
    /// </summary>
    public override Dictionary<string, string> Read(BigEndianStream stream) {
        var len = stream.ReadInt();
        var res = new Dictionary<string, string>(len);
        // The string read delegates are bound once, outside the loop, rather than on each pair.
        var keyReadFn = FfiConverterString.INSTANCE.Read;
        var valueReadFn = FfiConverterString.INSTANCE.Read;

        for (int i = 0; i < len; i++) {
            var key = keyReadFn(stream);
            var value = valueReadFn(stream);
            // Assigning through the indexer, rather than calling `Add`, means a repeated key keeps
            // its last value instead of throwing.
            res[key] = value;
        }
        return res;
    }

    /// <summary>
    /// Returns 4 bytes for the count plus the encoded size of every key and value. For example, an
    /// empty or null dictionary gives 4, which matches the single int that `Write` emits for both.
    /// </summary>
    public override int AllocationSize(Dictionary<string, string> value) {
        var sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }

        var allocationKeySizeFn = FfiConverterString.INSTANCE.AllocationSize;
        var allocationKValueSizeFn = FfiConverterString.INSTANCE.AllocationSize;

        // Each entry adds its key's size and its value's size, taken from the same string
        // converter that `Write` uses, so the total matches the bytes written.
        var itemSizes =
            value.Sum(item => allocationKeySizeFn(item.Key) + allocationKValueSizeFn(item.Value));

        return sizeForLength + itemSizes;
    }

    /// <summary>
    /// A null dictionary is written as count 0, so reading it back gives an empty dictionary, not
    /// null.
    /// </summary>
    public override void Write(Dictionary<string, string> value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }

        // The count must come before the pairs because `Read` takes its loop bound from it.
        stream.WriteInt(value.Count);

        var keyWriteFn = FfiConverterString.INSTANCE.Write;
        var valueWriteFn = FfiConverterString.INSTANCE.Write;

        // Pairs follow the dictionary's enumeration order. `Read` does not depend on that order,
        // because it rebuilds the dictionary by key.
        foreach (var item in value) {
            keyWriteFn(item.Key, stream);
            valueWriteFn(item.Value, stream);
        }
    }
}



/// <summary>
/// Each method lowers its arguments, passes them with `ref _status` to its native function inside
/// `RustCall`, and lifts the returned value with the converter for its declared type.
/// </summary>
static class FentelixCoreMethods
{





        /// <summary>
        /// `dataDir` is lowered as a string, and the native result is lifted to a `bool`.
        /// </summary>
        public static bool CarMessagesOn(string dataDir) {
            return FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_fentelix_core_fn_func_car_messages_on(
    FfiConverterString.INSTANCE.Lower(dataDir), ref _status)));
        }

        
        public static string DocumentPagesText(uint pages) {
            return FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_fentelix_core_fn_func_document_pages_text(
    FfiConverterUInt32.INSTANCE.Lower(pages), ref _status)));
        }

        
        /// <summary>
        /// The result is lifted through a sequence converter into an `EmojiGroup` array.
        /// </summary>
        public static EmojiGroup[] EmojiCatalogue(string query) {
            return FfiConverterSequenceTypeEmojiGroup.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_fentelix_core_fn_func_emoji_catalogue(
    FfiConverterString.INSTANCE.Lower(query), ref _status)));
        }

        
        /// <summary>
        /// The optional converter lets the native side report no value, which arrives here as null.
        /// </summary>
        public static uint? InterfaceScale(string dataDir) {
            return FfiConverterOptionalUInt32.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_fentelix_core_fn_func_interface_scale(
    FfiConverterString.INSTANCE.Lower(dataDir), ref _status)));
        }

        
        public static string InterfaceScaleText(uint percent) {
            return FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_fentelix_core_fn_func_interface_scale_text(
    FfiConverterUInt32.INSTANCE.Lower(percent), ref _status)));
        }

        
        /// <summary>
        /// The result has three states: true, false, or null when the optional converter carries no
        /// value.
        /// </summary>
        public static bool? LaunchAtStartupChoice(string dataDir) {
            return FfiConverterOptionalBoolean.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_fentelix_core_fn_func_launch_at_startup_choice(
    FfiConverterString.INSTANCE.Lower(dataDir), ref _status)));
        }

        
        public static bool LaunchAtStartupOn(string dataDir) {
            return FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_fentelix_core_fn_func_launch_at_startup_on(
    FfiConverterString.INSTANCE.Lower(dataDir), ref _status)));
        }

        
        /// <summary>
        /// `here` may be null, because it is lowered through the optional converter. `found` is
        /// lowered as a sequence.
        /// </summary>
        public static LocationPlaces LocationPlaces(FenteLix.Core.Position? here, FenteLix.Core.FoundPlace[] found) {
            return FfiConverterTypeLocationPlaces.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_fentelix_core_fn_func_location_places(
    FfiConverterOptionalTypePosition.INSTANCE.Lower(here), FfiConverterSequenceTypeFoundPlace.INSTANCE.Lower(found), ref _status)));
        }

        
        /// <summary>
        /// This call takes no arguments, so only the status reference is passed.
        /// </summary>
        public static string NoKeyringWords() {
            return FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_fentelix_core_fn_func_no_keyring_words(
    ref _status)));
        }

        
        public static NotificationPreview NotificationPreviewOf(string dataDir) {
            return FfiConverterTypeNotificationPreview.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_fentelix_core_fn_func_notification_preview_of(
    FfiConverterString.INSTANCE.Lower(dataDir), ref _status)));
        }

        
        /// <summary>
        /// The arguments are lowered in the order `currentIso`, then `raw`, and that order must
        /// match the native function's parameters.
        /// </summary>
        public static PhoneInput PhoneApplyInput(string currentIso, string raw) {
            return FfiConverterTypePhoneInput.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_fentelix_core_fn_func_phone_apply_input(
    FfiConverterString.INSTANCE.Lower(currentIso), FfiConverterString.INSTANCE.Lower(raw), ref _status)));
        }

        
        public static string PhoneComposeE164(string iso, string national) {
            return FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_fentelix_core_fn_func_phone_compose_e164(
    FfiConverterString.INSTANCE.Lower(iso), FfiConverterString.INSTANCE.Lower(national), ref _status)));
        }

        
        public static PhoneCountry[] PhoneCountriesMatching(string query) {
            return FfiConverterSequenceTypePhoneCountry.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_fentelix_core_fn_func_phone_countries_matching(
    FfiConverterString.INSTANCE.Lower(query), ref _status)));
        }

        
        /// <summary>
        /// Returns null when the optional converter lifts no country. The lookup is by `iso`.
        /// </summary>
        public static PhoneCountry? PhoneCountry(string iso) {
            return FfiConverterOptionalTypePhoneCountry.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_fentelix_core_fn_func_phone_country(
    FfiConverterString.INSTANCE.Lower(iso), ref _status)));
        }

        
        /// <summary>
        /// Unlike `PhoneCountry`, the result here is not optional, so a `PhoneCountry` value is
        /// always lifted.
        /// </summary>
        public static PhoneCountry PhoneDefaultCountryFromLanguages(string[] languages) {
            return FfiConverterTypePhoneCountry.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_fentelix_core_fn_func_phone_default_country_from_languages(
    FfiConverterSequenceString.INSTANCE.Lower(languages), ref _status)));
        }

        
        public static string PhoneFormatNational(string iso, string raw) {
            return FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_fentelix_core_fn_func_phone_format_national(
    FfiConverterString.INSTANCE.Lower(iso), FfiConverterString.INSTANCE.Lower(raw), ref _status)));
        }

        
        public static string PhoneNationalHint(string iso) {
            return FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_fentelix_core_fn_func_phone_national_hint(
    FfiConverterString.INSTANCE.Lower(iso), ref _status)));
        }

        
        public static DemoLocation DemoLocation(string[] languages) {
            return FfiConverterTypeDemoLocation.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_fentelix_core_fn_func_demo_location(
    FfiConverterSequenceString.INSTANCE.Lower(languages), ref _status)));
        }

        
        /// <summary>
        /// The four arguments are lowered in parameter order. `utcOffsetMinutes` goes through the
        /// signed 32-bit converter, so offsets west of UTC pass as negative minutes.
        /// </summary>
        public static PlansState DemoPlans(PurchaseChannel channel, PlanTier current, int utcOffsetMinutes, string[] languages) {
            return FfiConverterTypePlansState.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_fentelix_core_fn_func_demo_plans(
    FfiConverterTypePurchaseChannel.INSTANCE.Lower(channel), FfiConverterTypePlanTier.INSTANCE.Lower(current), FfiConverterInt32.INSTANCE.Lower(utcOffsetMinutes), FfiConverterSequenceString.INSTANCE.Lower(languages), ref _status)));
        }

        
        public static DemoScreen[] DemoScreens(int utcOffsetMinutes, string[] languages) {
            return FfiConverterSequenceTypeDemoScreen.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_fentelix_core_fn_func_demo_screens(
    FfiConverterInt32.INSTANCE.Lower(utcOffsetMinutes), FfiConverterSequenceString.INSTANCE.Lower(languages), ref _status)));
        }

        
        /// <summary>
        /// The lambda here is a statement with no result, so nothing is lifted and the method
        /// returns void after `RustCall`.
        /// </summary>
        public static void SetDemoPictures(string dir) {
            _UniffiHelpers.RustCall( (ref UniffiRustCallStatus _status) =>
    {
_UniFFILib.uniffi_fentelix_core_fn_func_set_demo_pictures(
    FfiConverterString.INSTANCE.Lower(dir), ref _status);
});
        }

        
        /// <summary>
        /// `message` is lowered as a string, and the native answer is lifted to a `bool`.
        /// </summary>
        public static bool NotificationRetryable(string message) {
            return FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_fentelix_core_fn_func_notification_retryable(
    FfiConverterString.INSTANCE.Lower(message), ref _status)));
        }

        }
}
