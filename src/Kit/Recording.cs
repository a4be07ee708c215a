/*
 * Bundles a path, a duration in milliseconds and a list of waveform values into one value.
 */
using System.Collections.Generic;

namespace FenteLix.Kit;

/// <summary>
/// Record equality compares the Waveform list by reference, not by its contents.
/// </summary>
internal sealed record Recording(string Path, ulong DurationMs, List<ushort> Waveform);
