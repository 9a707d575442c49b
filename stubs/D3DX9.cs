// Stand-in for the DirectX 9 SDK declarations (d3d9.h, d3dx9.h) that Module1 names.
// Only the types and members Module1 uses are declared, each as large as in the SDK; the
// interfaces are empty structs because Module1 handles them only through pointers. No job of
// the program calls into DirectX.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
internal struct D3DXVECTOR3 { public float x, y, z; }

[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct D3DXVECTOR4 { }

[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct D3DXQUATERNION { }

[StructLayout(LayoutKind.Sequential, Size = 64)]
internal struct D3DXMATRIX { }

[StructLayout(LayoutKind.Sequential, Size = 2)]
internal struct D3DXFLOAT16 { }

internal struct _D3DXFRAME { public D3DXMATRIX TransformationMatrix; }

internal struct _D3DXMESHCONTAINER { }
internal struct _D3DXKEY_VECTOR3 { public D3DXVECTOR3 Value; }
internal struct _D3DXKEY_QUATERNION { public D3DXQUATERNION Value; }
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

internal enum _D3DXPLAYBACK_TYPE { }
internal enum _D3DXIMAGE_FILEFORMAT { }
internal enum _D3DFORMAT { }
internal enum _D3DPOOL { }
