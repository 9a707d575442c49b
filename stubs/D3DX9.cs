// Stand-in for the DirectX 9 SDK declarations (d3d9.h, d3dx9.h) that Module1 names.
// Only the types and members Module1 uses are declared; the interfaces are empty structs
// because Module1 handles them only through pointers. No job of the program calls into DirectX.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
internal struct D3DXVECTOR3 { public float x, y, z; }

[StructLayout(LayoutKind.Sequential)]
internal struct D3DXVECTOR4 { public float x, y, z, w; }

[StructLayout(LayoutKind.Sequential)]
internal struct D3DXQUATERNION { public float x, y, z, w; }

[StructLayout(LayoutKind.Sequential, Size = 64)]
internal struct D3DXMATRIX { }

[StructLayout(LayoutKind.Sequential)]
internal struct D3DXFLOAT16 { public ushort value; }

[StructLayout(LayoutKind.Sequential)]
internal unsafe struct _D3DXFRAME
{
    public sbyte* Name;
    public D3DXMATRIX TransformationMatrix;
    public _D3DXMESHCONTAINER* pMeshContainer;
    public _D3DXFRAME* pFrameSibling;
    public _D3DXFRAME* pFrameFirstChild;
}

internal struct _D3DXMESHCONTAINER { }

[StructLayout(LayoutKind.Sequential)]
internal struct _D3DXKEY_VECTOR3 { public float Time; public D3DXVECTOR3 Value; }

[StructLayout(LayoutKind.Sequential)]
internal struct _D3DXKEY_QUATERNION { public float Time; public D3DXQUATERNION Value; }

internal struct _D3DXKEY_CALLBACK { }
internal struct _D3DXIMAGE_INFO { }
internal struct tagPALETTEENTRY { }
internal struct _OVERLAPPED { }

internal struct IDirect3D9 { }
internal struct IDirect3DDevice9 { }
internal struct IDirect3DBaseTexture9 { }
internal struct IDirect3DTexture9 { }
internal struct ID3DXAllocateHierarchy { }
internal struct ID3DXAnimationController { }
internal struct ID3DXBuffer { }
internal struct ID3DXKeyframedAnimationSet { }
internal struct ID3DXLoadUserData { }
internal struct ID3DXMesh { }
internal struct ID3DXSaveUserData { }
internal struct ID3DXSkinInfo { }
internal struct ID3DXSprite { }

internal enum _D3DXPLAYBACK_TYPE { D3DXPLAY_LOOP, D3DXPLAY_ONCE, D3DXPLAY_PINGPONG }
internal enum _D3DXIMAGE_FILEFORMAT { D3DXIFF_BMP, D3DXIFF_JPG, D3DXIFF_TGA, D3DXIFF_PNG, D3DXIFF_DDS }
internal enum _D3DFORMAT { D3DFMT_UNKNOWN }
internal enum _D3DPOOL { D3DPOOL_DEFAULT, D3DPOOL_MANAGED, D3DPOOL_SYSTEMMEM, D3DPOOL_SCRATCH }
