
/*
 * Converts OtherApp and OtherAppsNotifications values to and from a BigEndianStream by running the
 * shared INSTANCE of each field's converter one field after another. Each converter has three
 * matching operations: Read rebuilds a value, AllocationSize adds up the bytes its fields need,
 * and Write emits them. The notifications converter passes its Apps array to
 * FfiConverterSequenceTypeOtherApp. The field order therefore has to agree across all three
 * methods.
 */
namespace FenteLix.Core {
internal class FfiConverterTypeOtherApp: FfiConverterRustBuffer<OtherApp> {
    /// <summary>
    /// One shared instance that holds no state of its own, so other converters can point to this
    /// object instead of creating new ones.
    /// </summary>
    public static FfiConverterTypeOtherApp INSTANCE = new FfiConverterTypeOtherApp();

    public override OtherApp Read(BigEndianStream stream) {
        // Fields are read in constructor order: Network, Label, AndroidPackages, MacBundles. The
        // stream carries no field tags, so swapping two reads would feed one field's bytes into
        // another.
        return new OtherApp(
            FfiConverterTypeBridgeNetwork.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterSequenceString.INSTANCE.Read(stream),
            FfiConverterSequenceString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(OtherApp value) {
        // The total is the plain sum of the four field sizes. It is taken in the same order Write
        // uses, so a buffer of this length holds exactly what Write produces.
        return
            FfiConverterTypeBridgeNetwork.INSTANCE.AllocationSize(value.@Network) +
            FfiConverterString.INSTANCE.AllocationSize(value.@Label) +
            FfiConverterSequenceString.INSTANCE.AllocationSize(value.@AndroidPackages) +
            FfiConverterSequenceString.INSTANCE.AllocationSize(value.@MacBundles);
    }

    public override void Write(OtherApp value, BigEndianStream stream) {
        FfiConverterTypeBridgeNetwork.INSTANCE.Write(value.@Network, stream);
        FfiConverterString.INSTANCE.Write(value.@Label, stream);
        FfiConverterSequenceString.INSTANCE.Write(value.@AndroidPackages, stream);
        FfiConverterSequenceString.INSTANCE.Write(value.@MacBundles, stream);
    }
}


internal record OtherAppsNotifications (
    string Title, 
    string Hint, 
    string HintIos, 
    string OpenSettings, 
    OtherApp[] Apps
) {
}

internal class FfiConverterTypeOtherAppsNotifications: FfiConverterRustBuffer<OtherAppsNotifications> {
    public static FfiConverterTypeOtherAppsNotifications INSTANCE = new FfiConverterTypeOtherAppsNotifications();

    public override OtherAppsNotifications Read(BigEndianStream stream) {
        // The four strings come first (Title, Hint, HintIos, OpenSettings), then the Apps
        // sequence. The positional constructor call depends on this order.
        return new OtherAppsNotifications(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterSequenceTypeOtherApp.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(OtherAppsNotifications value) {
        return
            FfiConverterString.INSTANCE.AllocationSize(value.@Title) +
            FfiConverterString.INSTANCE.AllocationSize(value.@Hint) +
            FfiConverterString.INSTANCE.AllocationSize(value.@HintIos) +
            FfiConverterString.INSTANCE.AllocationSize(value.@OpenSettings) +
            FfiConverterSequenceTypeOtherApp.INSTANCE.AllocationSize(value.@Apps);
    }

    public override void Write(OtherAppsNotifications value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.@Title, stream);
        FfiConverterString.INSTANCE.Write(value.@Hint, stream);
        FfiConverterString.INSTANCE.Write(value.@HintIos, stream);
        FfiConverterString.INSTANCE.Write(value.@OpenSettings, stream);
        FfiConverterSequenceTypeOtherApp.INSTANCE.Write(value.@Apps, stream);
    }
}
}
