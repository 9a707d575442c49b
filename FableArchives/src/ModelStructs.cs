/*
 * Declares value types that fix how model, animation and vertex data lie in memory. Most are
 * opaque blocks whose only meaning is the byte count given by Size, so pointer arithmetic and
 * array strides over them step by exactly that many bytes. The vertex structs add explicit offsets
 * for the fields that are read. Changing a Size or an offset changes every stride and read built
 * on it.
 */
using System.Runtime.InteropServices;

// Model and animation chunks that Module1 reads through raw pointers. Each is only as large as
// Module1's memset calls and array strides say; the named fields are the ones it reads.

[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct AMSK { }
[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct AOBJ { }
/// <summary>
/// ReadXseq clears exactly 57 bytes of an XSEQ, then writes its data length at offset 0 and a
/// buffer address at offset 4. Size must stay 57 to match that memset.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 57)] internal struct XSEQ { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct TMEV { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct MVEC { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct XALO { }
[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct HLPR { }
[StructLayout(LayoutKind.Sequential, Size = 21)] internal struct CompiledAnimation { }
[StructLayout(LayoutKind.Sequential, Size = 168)] internal struct CompiledModel { }
/// <summary>
/// With no Size, MTRL is an empty struct, which C# sizes at 1 byte, so unlike the others it gives
/// no meaningful stride.
/// </summary>
internal struct MTRL { }
[StructLayout(LayoutKind.Sequential, Size = 124)] internal struct SUBM { }
[StructLayout(LayoutKind.Sequential, Size = 52)] internal struct HDMY { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct HPNT { }
[StructLayout(LayoutKind.Sequential, Size = 60)] internal struct BONE_SUB_CHUNK_1 { }
[StructLayout(LayoutKind.Sequential, Size = 64)] internal struct BONE_SUB_CHUNK_3 { }

/// <summary>
/// s11e4 and PackedXYZ wrap a single 2-byte and 4-byte integer so the vertex structs can place
/// packed values at fixed offsets.
/// </summary>
[StructLayout(LayoutKind.Sequential)] internal struct s11e4 { public short value; }
[StructLayout(LayoutKind.Sequential)] internal struct PackedXYZ { public int value; }

[StructLayout(LayoutKind.Sequential)]
internal struct Vertex { public float x, y, z, nx, ny, nz, u, v; }

[StructLayout(LayoutKind.Sequential, Size = 9)] internal struct VertexBones { }

/// <summary>
/// The fields at 0, 4, 8 and 10 fill all 12 bytes with no gap.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 12)]
internal struct Vertex_12_4 { [FieldOffset(0)] public PackedXYZ x; [FieldOffset(4)] public PackedXYZ nx; [FieldOffset(8)] public s11e4 u; [FieldOffset(10)] public s11e4 v; }

/// <summary>
/// XYZ takes 4 bytes at 0 but nX starts at 12, so bytes 4 to 11 belong to no named field. The same
/// pattern holds in Vertex_20_6 and Vertex_28_6.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 20)]
internal struct Vertex_20_4 { [FieldOffset(0)] public PackedXYZ XYZ; [FieldOffset(12)] public PackedXYZ nX; [FieldOffset(16)] public s11e4 u; [FieldOffset(18)] public s11e4 v; }

[StructLayout(LayoutKind.Explicit, Size = 20)]
internal struct Vertex_20_6 { [FieldOffset(0)] public PackedXYZ XYZ; [FieldOffset(12)] public PackedXYZ nX; [FieldOffset(16)] public s11e4 u; [FieldOffset(18)] public s11e4 v; }

/// <summary>
/// A D3DXVECTOR3 sits at offset 0 with the next field at 12.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 20)]
internal struct Vertex_20_20 { [FieldOffset(0)] public D3DXVECTOR3 XYZ; [FieldOffset(12)] public PackedXYZ nX; [FieldOffset(16)] public s11e4 u; [FieldOffset(18)] public s11e4 v; }

[StructLayout(LayoutKind.Explicit, Size = 28)]
internal struct Vertex_28_6 { [FieldOffset(0)] public PackedXYZ XYZ; [FieldOffset(12)] public PackedXYZ nX; [FieldOffset(16)] public s11e4 u; [FieldOffset(18)] public s11e4 v; }

/// <summary>
/// nX starts at 20 here, so the 28-byte record has unnamed bytes between the vector and the normal.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 28)]
internal struct Vertex_28_20 { [FieldOffset(0)] public D3DXVECTOR3 XYZ; [FieldOffset(20)] public PackedXYZ nX; [FieldOffset(24)] public s11e4 u; [FieldOffset(26)] public s11e4 v; }

[StructLayout(LayoutKind.Sequential, Size = 28)] internal struct Vertex_28_22 { }

/// <summary>
/// Every field is a 4-byte float. Bytes 24 to 27 lie between nZ and u and are not named.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 36)]
internal struct Vertex_36_4 { [FieldOffset(0)] public D3DXVECTOR3 XYZ; [FieldOffset(12)] public float nX; [FieldOffset(16)] public float nY; [FieldOffset(20)] public float nZ; [FieldOffset(28)] public float u; [FieldOffset(32)] public float v; }

[StructLayout(LayoutKind.Explicit, Size = 36)]
internal struct Vertex_36_22 { [FieldOffset(0)] public D3DXVECTOR3 XYZ; [FieldOffset(20)] public PackedXYZ nX; [FieldOffset(24)] public s11e4 u; [FieldOffset(26)] public s11e4 v; }

namespace Fable.ContentManagement
{
    /// <summary>
    /// Like the chunks above, these are sizes only, and AllocateHierarchy, having no Size, is a
    /// 1-byte empty struct.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 64)] internal struct ModelSubHeader { }
    [StructLayout(LayoutKind.Sequential, Size = 176)] internal struct D3DXEXTENDEDFRAME { }
    internal struct AllocateHierarchy { }
}
