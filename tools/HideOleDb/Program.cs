// Build step: copies a System.Data reference assembly with the public types of one namespace made internal.
// Usage: HideOleDb <System.Data.dll> <output.dll> [namespace]
using System.Reflection.Metadata;
using System.Reflection.Metadata.Ecma335;
using System.Reflection.PortableExecutable;

// Patches the visibility flags of matching TypeDef rows directly in the loaded bytes, then writes
// the bytes out through a temporary file.
string ns = args.Length > 2 ? args[2] : "System.Data.OleDb";
byte[] bytes = File.ReadAllBytes(args[0]);
int hidden = 0;
using (var pe = new PEReader(new MemoryStream(bytes)))
{
    var md = pe.GetMetadataReader();
    int baseOff = pe.PEHeaders.MetadataStartOffset + md.GetTableMetadataOffset(TableIndex.TypeDef);
    int rowSize = md.GetTableRowSize(TableIndex.TypeDef);
    foreach (var h in md.TypeDefinitions)
    {
        var td = md.GetTypeDefinition(h);
        // Visibility is the low three bits and 1 means Public, so nested types and non-public
        // types are skipped.
        if (md.GetString(td.Namespace) != ns || ((uint)td.Attributes & 7u) != 1u) continue;
        // Row numbers start at 1, so row 3 lies two rows past the table start.
        int off = baseOff + (MetadataTokens.GetRowNumber(h) - 1) * rowSize;
        // Flags is the row's first four-byte column; clearing the visibility bits leaves 0, which
        // is NotPublic.
        BitConverter.GetBytes(BitConverter.ToUInt32(bytes, off) & ~7u).CopyTo(bytes, off);
        hidden++;
    }
}
string target = Path.GetFullPath(args[1]);
Directory.CreateDirectory(Path.GetDirectoryName(target));
string temp = target + "." + Environment.ProcessId + ".tmp";
File.WriteAllBytes(temp, bytes);
// The overwriting move replaces the target only after the whole file has been written.
File.Move(temp, target, true);
Console.WriteLine($"hid {hidden} public types of {ns} -> {target}");
