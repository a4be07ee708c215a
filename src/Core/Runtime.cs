// The UniFFI runtime the generated bindings rest on: buffers, call status, the big-endian
// stream, the converter bases, the primitive converters and the helpers that call into
// fentelix_core. Values cross as RustBuffers in the big-endian layout the converters read and
// write: i32 length before strings and bytes, i32 count before sequences, one flag byte before
// optionals and an i32 tag (from 1) before enums and unions.

using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace FenteLix.Core;

[StructLayout(LayoutKind.Sequential)]
internal struct RustBuffer {
    public ulong capacity;
    public ulong len;
    public IntPtr data;

    public static RustBuffer Alloc(int size) {
        return _UniffiHelpers.RustCall((ref UniffiRustCallStatus status) => {
            var buffer = _UniFFILib.ffi_fentelix_core_rustbuffer_alloc(Convert.ToUInt64(size), ref status);
            if (buffer.data == IntPtr.Zero && size > 0) {
                throw new InternalException($"RustBuffer.Alloc() returned null data pointer (size={size})");
            }
            return buffer;
        });
    }

    public static void Free(RustBuffer buffer) {
        _UniffiHelpers.RustCall((ref UniffiRustCallStatus status) => {
            _UniFFILib.ffi_fentelix_core_rustbuffer_free(buffer, ref status);
        });
    }

    /// <summary>A stream over the buffer's len bytes. An empty buffer may carry a null pointer.</summary>
    public BigEndianStream AsStream() {
        return MemoryStream(data, Convert.ToInt64(len), Convert.ToInt64(len), FileAccess.Read);
    }

    public BigEndianStream AsWriteableStream() {
        return MemoryStream(data, 0, Convert.ToInt64(capacity), FileAccess.Write);
    }

    private static BigEndianStream MemoryStream(IntPtr data, long length, long capacity, FileAccess access) {
        if (data == IntPtr.Zero || capacity == 0) {
            return new BigEndianStream(new MemoryStream(Array.Empty<byte>(), access == FileAccess.Write));
        }
        unsafe {
            return new BigEndianStream(new UnmanagedMemoryStream((byte*)data.ToPointer(), length, capacity, access));
        }
    }
}

/// <summary>Code 0 is success, 1 an error declared by the interface (in error_buf), 2 a panic.</summary>
[StructLayout(LayoutKind.Sequential)]
internal struct UniffiRustCallStatus {
    public sbyte code;
    public RustBuffer error_buf;

    public bool IsSuccess() => code == UNIFFI_CALL_SUCCESS;
    public bool IsError() => code == UNIFFI_CALL_ERROR;
    public bool IsPanic() => code == UNIFFI_CALL_UNEXPECTED_ERROR;

    public const sbyte UNIFFI_CALL_SUCCESS = 0;
    public const sbyte UNIFFI_CALL_ERROR = 1;
    public const sbyte UNIFFI_CALL_UNEXPECTED_ERROR = 2;
}

class UniffiContractVersionException : UniffiException {
    public UniffiContractVersionException(string message) : base(message) {}
}

class UniffiContractChecksumException : UniffiException {
    public UniffiContractChecksumException(string message) : base(message) {}
}

/// <summary>A panic in the native library, with the message it reported.</summary>
class PanicException : InternalException {
    public PanicException(string message) : base(message) {}
}

/// <summary>Reads and writes the wire's big-endian primitives over any stream.</summary>
internal class BigEndianStream {
    private readonly Stream stream;

    public BigEndianStream(Stream stream) {
        this.stream = stream;
    }

    public bool HasRemaining() => (stream.Length - stream.Position) > 0;

    public long Position {
        get => stream.Position;
        set => stream.Position = value;
    }

    public void WriteBytes(byte[] value) => stream.Write(value, 0, value.Length);
    public void WriteByte(byte value) => stream.WriteByte(value);
    public void WriteSByte(sbyte value) => stream.WriteByte((byte)value);
    public void WriteUShort(ushort value) {
        stream.WriteByte((byte)(value >> 8));
        stream.WriteByte((byte)value);
    }
    public void WriteShort(short value) => WriteUShort((ushort)value);
    public void WriteUInt(uint value) {
        stream.WriteByte((byte)(value >> 24));
        stream.WriteByte((byte)(value >> 16));
        stream.WriteByte((byte)(value >> 8));
        stream.WriteByte((byte)value);
    }
    public void WriteInt(int value) => WriteUInt((uint)value);
    public void WriteULong(ulong value) {
        WriteUInt((uint)(value >> 32));
        WriteUInt((uint)value);
    }
    public void WriteLong(long value) => WriteULong((ulong)value);
    public void WriteFloat(float value) => WriteInt(BitConverter.SingleToInt32Bits(value));
    public void WriteDouble(double value) => WriteLong(BitConverter.DoubleToInt64Bits(value));

    public byte[] ReadBytes(int length) {
        if (length < 0) {
            throw new InternalException($"negative length {length} in buffer");
        }
        var result = new byte[length];
        var read = 0;
        while (read < length) {
            var n = stream.Read(result, read, length - read);
            if (n == 0) {
                throw new InternalException("buffer ended before the value did");
            }
            read += n;
        }
        return result;
    }
    public byte ReadByte() {
        var value = stream.ReadByte();
        if (value == -1) {
            throw new InternalException("buffer ended before the value did");
        }
        return (byte)value;
    }
    public sbyte ReadSByte() => (sbyte)ReadByte();
    public ushort ReadUShort() {
        var b = ReadBytes(2);
        return (ushort)((b[0] << 8) | b[1]);
    }
    public short ReadShort() => (short)ReadUShort();
    public uint ReadUInt() {
        var b = ReadBytes(4);
        return ((uint)b[0] << 24) | ((uint)b[1] << 16) | ((uint)b[2] << 8) | b[3];
    }
    public int ReadInt() => (int)ReadUInt();
    public ulong ReadULong() => ((ulong)ReadUInt() << 32) | ReadUInt();
    public long ReadLong() => (long)ReadULong();
    public float ReadFloat() => BitConverter.Int32BitsToSingle(ReadInt());
    public double ReadDouble() => BitConverter.Int64BitsToDouble(ReadLong());
}

internal abstract class FfiConverter<CsType, FfiType> {
    // Convert an FFI type to a C# type
    public abstract CsType Lift(FfiType value);

    // Convert C# type to an FFI type
    public abstract FfiType Lower(CsType value);

    // Read a C# type from a `ByteBuffer`
    public abstract CsType Read(BigEndianStream stream);

    // Calculate bytes to allocate when creating a `RustBuffer`
    public abstract int AllocationSize(CsType value);

    // Write a C# type to a `ByteBuffer`
    public abstract void Write(CsType value, BigEndianStream stream);

    /// <summary>Writes the value into a new native buffer, which passes to whoever it is handed to.</summary>
    public RustBuffer LowerIntoRustBuffer(CsType value) {
        var rbuf = RustBuffer.Alloc(AllocationSize(value));
        try {
            var stream = rbuf.AsWriteableStream();
            Write(value, stream);
            rbuf.len = Convert.ToUInt64(stream.Position);
            return rbuf;
        } catch {
            RustBuffer.Free(rbuf);
            throw;
        }
    }

    /// <summary>Reads the value and frees the buffer. Bytes left over mean the two sides disagree.</summary>
    protected CsType LiftFromRustBuffer(RustBuffer rbuf) {
        var stream = rbuf.AsStream();
        try {
            var item = Read(stream);
            if (stream.HasRemaining()) {
                throw new InternalException("junk remaining in buffer after lifting, something is very wrong!!");
            }
            return item;
        } finally {
            RustBuffer.Free(rbuf);
        }
    }
}

internal abstract class FfiConverterRustBuffer<CsType> : FfiConverter<CsType, RustBuffer> {
    public override CsType Lift(RustBuffer value) {
        return LiftFromRustBuffer(value);
    }
    public override RustBuffer Lower(CsType value) {
        return LowerIntoRustBuffer(value);
    }
}

class FfiConverterUInt8 : FfiConverter<byte, byte> {
    public static FfiConverterUInt8 INSTANCE = new FfiConverterUInt8();
    public override byte Lift(byte value) => value;
    public override byte Read(BigEndianStream stream) => stream.ReadByte();
    public override byte Lower(byte value) => value;
    public override int AllocationSize(byte value) => 1;
    public override void Write(byte value, BigEndianStream stream) => stream.WriteByte(value);
}

class FfiConverterUInt16 : FfiConverter<ushort, ushort> {
    public static FfiConverterUInt16 INSTANCE = new FfiConverterUInt16();
    public override ushort Lift(ushort value) => value;
    public override ushort Read(BigEndianStream stream) => stream.ReadUShort();
    public override ushort Lower(ushort value) => value;
    public override int AllocationSize(ushort value) => 2;
    public override void Write(ushort value, BigEndianStream stream) => stream.WriteUShort(value);
}

class FfiConverterInt32 : FfiConverter<int, int> {
    public static FfiConverterInt32 INSTANCE = new FfiConverterInt32();
    public override int Lift(int value) => value;
    public override int Read(BigEndianStream stream) => stream.ReadInt();
    public override int Lower(int value) => value;
    public override int AllocationSize(int value) => 4;
    public override void Write(int value, BigEndianStream stream) => stream.WriteInt(value);
}

class FfiConverterUInt32 : FfiConverter<uint, uint> {
    public static FfiConverterUInt32 INSTANCE = new FfiConverterUInt32();
    public override uint Lift(uint value) => value;
    public override uint Read(BigEndianStream stream) => stream.ReadUInt();
    public override uint Lower(uint value) => value;
    public override int AllocationSize(uint value) => 4;
    public override void Write(uint value, BigEndianStream stream) => stream.WriteUInt(value);
}

class FfiConverterInt64 : FfiConverter<long, long> {
    public static FfiConverterInt64 INSTANCE = new FfiConverterInt64();
    public override long Lift(long value) => value;
    public override long Read(BigEndianStream stream) => stream.ReadLong();
    public override long Lower(long value) => value;
    public override int AllocationSize(long value) => 8;
    public override void Write(long value, BigEndianStream stream) => stream.WriteLong(value);
}

class FfiConverterUInt64 : FfiConverter<ulong, ulong> {
    public static FfiConverterUInt64 INSTANCE = new FfiConverterUInt64();
    public override ulong Lift(ulong value) => value;
    public override ulong Read(BigEndianStream stream) => stream.ReadULong();
    public override ulong Lower(ulong value) => value;
    public override int AllocationSize(ulong value) => 8;
    public override void Write(ulong value, BigEndianStream stream) => stream.WriteULong(value);
}

class FfiConverterFloat : FfiConverter<float, float> {
    public static FfiConverterFloat INSTANCE = new FfiConverterFloat();
    public override float Lift(float value) => value;
    public override float Read(BigEndianStream stream) => stream.ReadFloat();
    public override float Lower(float value) => value;
    public override int AllocationSize(float value) => 4;
    public override void Write(float value, BigEndianStream stream) => stream.WriteFloat(value);
}

class FfiConverterDouble : FfiConverter<double, double> {
    public static FfiConverterDouble INSTANCE = new FfiConverterDouble();
    public override double Lift(double value) => value;
    public override double Read(BigEndianStream stream) => stream.ReadDouble();
    public override double Lower(double value) => value;
    public override int AllocationSize(double value) => 8;
    public override void Write(double value, BigEndianStream stream) => stream.WriteDouble(value);
}

/// <summary>A bool crosses calls as a signed byte and sits in buffers as one byte, 0 or 1.</summary>
class FfiConverterBoolean : FfiConverter<bool, sbyte> {
    public static FfiConverterBoolean INSTANCE = new FfiConverterBoolean();
    public override bool Lift(sbyte value) => value != 0;
    public override bool Read(BigEndianStream stream) => Lift(stream.ReadSByte());
    public override sbyte Lower(bool value) => value ? (sbyte)1 : (sbyte)0;
    public override int AllocationSize(bool value) => 1;
    public override void Write(bool value, BigEndianStream stream) => stream.WriteSByte(Lower(value));
}

/// <summary>
/// At the top level a string's buffer holds its raw UTF-8 bytes. Inside a buffer it is an i32 byte
/// length followed by the bytes.
/// </summary>
class FfiConverterString : FfiConverter<string, RustBuffer> {
    public static FfiConverterString INSTANCE = new FfiConverterString();

    public override string Lift(RustBuffer value) {
        try {
            var bytes = value.AsStream().ReadBytes(Convert.ToInt32(value.len));
            return Encoding.UTF8.GetString(bytes);
        } finally {
            RustBuffer.Free(value);
        }
    }

    public override string Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        var bytes = stream.ReadBytes(length);
        return Encoding.UTF8.GetString(bytes);
    }

    public override RustBuffer Lower(string value) {
        var bytes = Encoding.UTF8.GetBytes(value);
        var rbuf = RustBuffer.Alloc(bytes.Length);
        rbuf.AsWriteableStream().WriteBytes(bytes);
        rbuf.len = Convert.ToUInt64(bytes.Length);
        return rbuf;
    }

    public override int AllocationSize(string value) => 4 + Encoding.UTF8.GetByteCount(value);

    public override void Write(string value, BigEndianStream stream) {
        var bytes = Encoding.UTF8.GetBytes(value);
        stream.WriteInt(bytes.Length);
        stream.WriteBytes(bytes);
    }
}

class FfiConverterByteArray : FfiConverterRustBuffer<byte[]> {
    public static FfiConverterByteArray INSTANCE = new FfiConverterByteArray();

    public override byte[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        return stream.ReadBytes(length);
    }

    public override int AllocationSize(byte[] value) => 4 + value.Length;

    public override void Write(byte[] value, BigEndianStream stream) {
        stream.WriteInt(value.Length);
        stream.WriteBytes(value);
    }
}

/// <summary>For calls whose interface declares no error: an error status can only be a bug.</summary>
class NullCallStatusErrorHandler : CallStatusErrorHandler<UniffiException> {
    public static NullCallStatusErrorHandler INSTANCE = new NullCallStatusErrorHandler();

    public UniffiException Lift(RustBuffer error_buf) {
        RustBuffer.Free(error_buf);
        return new UndeclaredErrorException("library has returned an error not declared in UNIFFI interface file");
    }
}

class UndeclaredErrorException : UniffiException {
    public UndeclaredErrorException(string message) : base(message) {}
}

static class _UniffiHelpers {
    public delegate void RustCallAction(ref UniffiRustCallStatus status);
    public delegate U RustCallFunc<out U>(ref UniffiRustCallStatus status);

    // Call a rust function that returns a Result<>.  Pass in the Error class companion that corresponds to the Err
    public static U RustCallWithError<U, E>(CallStatusErrorHandler<E> errorHandler, RustCallFunc<U> callback)
        where E : Exception {
        var status = new UniffiRustCallStatus();
        var return_value = callback(ref status);
        if (status.IsSuccess()) {
            return return_value;
        } else if (status.IsError()) {
            throw errorHandler.Lift(status.error_buf);
        } else if (status.IsPanic()) {
            // when the rust code sees a panic, it tries to construct a rustbuffer
            // with the message.  but if that code panics, then it just sends back
            // an empty buffer.
            if (status.error_buf.len > 0) {
                throw new PanicException(FfiConverterString.INSTANCE.Lift(status.error_buf));
            } else {
                throw new PanicException("Rust panic");
            }
        } else {
            throw new InternalException($"Unknown rust call status: {status.code}");
        }
    }

    // Call a rust function that returns a Result<>.  Pass in the Error class companion that corresponds to the Err
    public static void RustCallWithError<E>(CallStatusErrorHandler<E> errorHandler, RustCallAction callback)
        where E : Exception {
        _UniffiHelpers.RustCallWithError(errorHandler, (ref UniffiRustCallStatus status) => {
            callback(ref status);
            return 0;
        });
    }

    // Call a rust function that returns a plain value
    public static U RustCall<U>(RustCallFunc<U> callback) {
        return _UniffiHelpers.RustCallWithError(NullCallStatusErrorHandler.INSTANCE, callback);
    }

    // Call a rust function that returns a plain value
    public static void RustCall(RustCallAction callback) {
        _UniffiHelpers.RustCall((ref UniffiRustCallStatus status) => {
            callback(ref status);
            return 0;
        });
    }
}

static class UniffiArrayExtensions {
    /// <summary>The sequence converters write each item through this, in order.</summary>
    public static void ForEach<T>(this T[] items, Action<T> action) {
        foreach (var item in items) {
            action(item);
        }
    }
}

/// <summary>
/// Foreign objects handed to the library by handle. Handles are odd (1, 3, 5, ...) so the
/// library and the callback converters can tell them from native object pointers, which are even.
/// </summary>
internal class ConcurrentHandleMap<T> where T : notnull {
    private readonly Dictionary<ulong, T> map = new Dictionary<ulong, T>();
    private readonly object lock_ = new object();
    private ulong currentHandle = 1;

    public ulong Insert(T obj) {
        lock (lock_) {
            var handle = currentHandle;
            currentHandle += 2;
            map[handle] = obj;
            return handle;
        }
    }

    public bool TryGet(ulong handle, out T result) {
        lock (lock_) {
#pragma warning disable 8601 // Possible null reference assignment
            return map.TryGetValue(handle, out result);
#pragma warning restore 8601
        }
    }

    public T Get(ulong handle) {
        if (TryGet(handle, out var result)) {
            return result;
        } else {
            throw new InternalException($"ConcurrentHandleMap: Invalid handle '{handle}'");
        }
    }

    public bool Remove(ulong handle) {
        return Remove(handle, out T _);
    }

    public bool Remove(ulong handle, out T result) {
        lock (lock_) {
            // Possible null reference assignment
#pragma warning disable 8601
            if (map.TryGetValue(handle, out result)) {
#pragma warning restore 8601
                map.Remove(handle);
                return true;
            } else {
                return false;
            }
        }
    }
}
