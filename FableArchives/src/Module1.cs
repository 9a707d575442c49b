/*
 * Declares native functions that managed code calls directly: C runtime, Direct3D 9 and D3DX,
 * zlib-style and LZO compression, and Win32. Over raw pointers it also reads and writes a tagged
 * binary animation format, unpacks mesh vertices and matrices, and converts names for .x files.
 * The parsers walk a byte buffer with a running offset and match four-byte tags. For each record
 * they grow that type's array by one element and hand the record to a nested reader, which returns
 * the bytes it consumed. Structures are handled as arrays of 32-bit ints, so each pointer sits in
 * a 4-byte slot and comes from the native new/delete pair. The rest tracks module startup and
 * shutdown through progress flags, an app-domain count, a GC handle that holds the current failure
 * message, a reference-counted lock and encoded exit-callback lists.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Security;
using System.Threading;

internal partial class Module1
{
    /// <summary>
    /// FixedAddressValueType keeps this static at one address for the life of the domain, so native
    /// code can hold a pointer to it. DomainUnload flips it from 0 to 1 with Interlocked.Exchange,
    /// so only the first unload of an initialized domain runs the exit callbacks.
    /// </summary>
    [FixedAddressValueType]
    internal static int Uninitialized;
    /// <summary>
    /// Progress state for vtable setup; InitializeVtablesState resets it to NotStarted.
    /// </summary>
    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State InitializedVtables;
    /// <summary>
    /// InitializeIsDefaultDomain resets this to false; it is kept at a fixed address like the other
    /// startup flags.
    /// </summary>
    [FixedAddressValueType]
    internal static bool IsDefaultDomain;
    /// <summary>
    /// Progress state for native startup; InitializeNativeState resets it to NotStarted.
    /// </summary>
    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State InitializedNative;
    /// <summary>
    /// DomainUnload does nothing while this is 0, so an unload before initialization completes
    /// skips the exit callbacks; InitializeInitialized sets it to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int Initialized;
    /// <summary>
    /// Progress state for per-process setup; InitializePerProcessState resets it to NotStarted.
    /// </summary>
    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State InitializedPerProcess;
    /// <summary>
    /// Progress state for per-app-domain setup; InitializePerAppDomainState resets it to
    /// NotStarted.
    /// </summary>
    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State InitializedPerAppDomain;
    /// <summary>
    /// Capacity of the app-domain exit list in entries; _initatexit_app_domain sets it to 32, which
    /// fills its 128-byte buffer at 4 bytes per entry.
    /// </summary>
    [FixedAddressValueType]
    internal static uint __exit_list_size_app_domain;
    /// <summary>
    /// Encoded pointer to the first slot of the app-domain exit list; it is stored only after
    /// _encode_pointer, so it must be decoded before use.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;
    /// <summary>
    /// Encoded end of the used part of the exit list; right after setup it equals the begin
    /// pointer, which marks an empty list.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;
    /// <summary>
    /// The lock's GCHandle kept as a raw pointer; null means no lock exists yet, and GetLockHandle
    /// returns null in that case.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe void* __lock_handle;
    /// <summary>
    /// Number of holders of the shared lock; AddLockReference resets it to 0 when it creates the
    /// lock, and when RemoveLockReference or ReleaseLock brings it back to 0 the handle is freed.
    /// </summary>
    [FixedAddressValueType]
    internal static int _ref_count;

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern void delete(void* pointer);

    /// <summary>
    /// The native allocator that backs all the arrays in this file. Callers that multiply a count
    /// by an element size pass uint.MaxValue when the product would overflow, so the requested size
    /// never wraps to a small number.
    /// </summary>
    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern void* @new(uint size);

    /// <summary>
    /// strcpy and strlen work on NUL-terminated byte strings; the readers size each name buffer as
    /// strlen plus 1 so that the terminator fits.
    /// </summary>
    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern sbyte* strcpy(sbyte* destination, sbyte* source);

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern uint strlen(sbyte* text);

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern char* wcscpy(char* destination, char* source);

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern uint wcslen(char* text);

    /// <summary>
    /// memcpy is used both to copy raw file bytes into structures and to move old array contents
    /// into the larger block that replaces them.
    /// </summary>
    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern void* memcpy(void* destination, void* source, uint count);

    /// <summary>
    /// D3DX helpers for frame lookup, matrix and quaternion math, animation sets and controllers,
    /// meshes, skin info, textures and sprites. Most return an int status code or the pointer to
    /// their output argument.
    /// </summary>
    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern _D3DXFRAME* D3DXFrameFind(_D3DXFRAME* pFrameRoot, sbyte* name);

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern int D3DXMatrixDecompose(D3DXVECTOR3* pOutScale, D3DXQUATERNION* pOutRotation, D3DXVECTOR3* pOutTranslation, D3DXMATRIX* pM);

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern D3DXMATRIX* D3DXMatrixRotationQuaternion(D3DXMATRIX* pOut, D3DXQUATERNION* pQ);

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern int D3DXCreateKeyframedAnimationSet(sbyte* pName, double ticksPerSecond, _D3DXPLAYBACK_TYPE playback, uint numAnimations, uint numCallbackKeys, _D3DXKEY_CALLBACK* pCallbackKeys, ID3DXKeyframedAnimationSet** ppAnimationSet);

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern int D3DXCreateAnimationController(uint maxNumMatrices, uint maxNumAnimationSets, uint maxNumTracks, uint maxNumEvents, ID3DXAnimationController** ppAnimController);

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern void* memset(void* destination, int value, uint count);

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern double fabs(double value);

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern int strcmp(sbyte* first, sbyte* second);

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern D3DXMATRIX* D3DXMatrixInverse(D3DXMATRIX* pOut, float* pDeterminant, D3DXMATRIX* pM);

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern D3DXMATRIX* D3DXMatrixTransformation(D3DXMATRIX* pOut, D3DXVECTOR3* pScalingCenter, D3DXQUATERNION* pScalingRotation, D3DXVECTOR3* pScaling, D3DXVECTOR3* pRotationCenter, D3DXQUATERNION* pRotation, D3DXVECTOR3* pTranslation);

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern D3DXMATRIX* D3DXMatrixMultiply(D3DXMATRIX* pOut, D3DXMATRIX* pM1, D3DXMATRIX* pM2);

    /// <summary>
    /// Creates the Direct3D 9 object; the argument is the SDK version number that the library
    /// checks.
    /// </summary>
    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern IDirect3D9* Direct3DCreate9(uint sdkVersion);

    /// <summary>
    /// crc32, adler32, compress2, compress and uncompress take zlib's argument order. PreserveSig
    /// returns their int result as is instead of turning it into an exception.
    /// </summary>
    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern uint crc32(uint crc, byte* buffer, uint length);

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern void* memmove(void* destination, void* source, uint count);

    /// <summary>
    /// LZO compress and safe decompress; destinationLength is in/out, holding the buffer capacity
    /// on entry and the bytes written on return.
    /// </summary>
    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern int lzo1x_999_compress(byte* source, uint sourceLength, byte* destination, uint* destinationLength, void* workMemory);

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern int lzo1x_decompress_safe(byte* source, uint sourceLength, byte* destination, uint* destinationLength, void* workMemory);

    /// <summary>
    /// LZO's init call takes the sizes of the basic C types, so the library can refuse to run when
    /// its build disagrees with the caller's.
    /// </summary>
    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern int __lzo_init_v2(uint version, int shortSize, int intSize, int longSize, int uint32Size, int uintSize, 
        int dictSize, int charPointerSize, int voidPointerSize, int callbackSize);

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern int strncmp(sbyte* first, sbyte* second, uint count);

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern D3DXVECTOR4* D3DXVec4Transform(D3DXVECTOR4* pOut, D3DXVECTOR4* pV, D3DXMATRIX* pM);

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern int D3DXLoadMeshHierarchyFromXA(sbyte* filename, uint meshOptions, IDirect3DDevice9* pDevice, ID3DXAllocateHierarchy* pAlloc, ID3DXLoadUserData* pUserDataLoader, _D3DXFRAME** ppFrameHierarchy, 
        ID3DXAnimationController** ppAnimController);

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern D3DXVECTOR3* D3DXVec3Normalize(D3DXVECTOR3* pOut, D3DXVECTOR3* pV);

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern D3DXMATRIX* D3DXMatrixTranslation(D3DXMATRIX* pOut, float x, float y, float z);

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern D3DXMATRIX* D3DXMatrixRotationZ(D3DXMATRIX* pOut, float angle);

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern D3DXMATRIX* D3DXMatrixPerspectiveFovLH(D3DXMATRIX* pOut, float fovY, float aspect, float zNear, float zFar);

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern D3DXMATRIX* D3DXMatrixLookAtLH(D3DXMATRIX* pOut, D3DXVECTOR3* pEye, D3DXVECTOR3* pAt, D3DXVECTOR3* pUp);

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern int D3DXSaveMeshHierarchyToFileA(sbyte* filename, uint xFormat, _D3DXFRAME* pFrameRoot, ID3DXAnimationController* pAnimController, ID3DXSaveUserData* pUserDataSaver);

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern int D3DXCreateSkinInfoFVF(uint numVertices, uint fvf, uint numBones, ID3DXSkinInfo** ppSkinInfo);

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern int D3DXCreateMeshFVF(uint numFaces, uint numVertices, uint options, uint fvf, IDirect3DDevice9* pDevice, ID3DXMesh** ppMesh);

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern double sqrt(double value);

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern int D3DXDisassembleShader(uint* pShader, int enableColorCode, sbyte* pComments, ID3DXBuffer** ppDisassembly);

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern int D3DXSaveTextureToFileA(sbyte* pDestFile, _D3DXIMAGE_FILEFORMAT destFormat, IDirect3DBaseTexture9* pSrcTexture, tagPALETTEENTRY* pSrcPalette);

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern int D3DXSaveTextureToFileInMemory(ID3DXBuffer** ppDestBuf, _D3DXIMAGE_FILEFORMAT destFormat, IDirect3DBaseTexture9* pSrcTexture, tagPALETTEENTRY* pSrcPalette);

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern int D3DXCreateTextureFromFileInMemoryEx(IDirect3DDevice9* pDevice, void* pSrcData, uint srcDataSize, uint width, uint height, 
        uint mipLevels, uint usage, _D3DFORMAT format, _D3DPOOL pool, uint filter, uint mipFilter, uint colorKey, 
        _D3DXIMAGE_INFO* pSrcInfo, tagPALETTEENTRY* pPalette, IDirect3DTexture9** ppTexture);

    /// <summary>
    /// Win32 ReadFile; lpNumberOfBytesRead receives the count actually read, and lpOverlapped is
    /// used only for asynchronous handles.
    /// </summary>
    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern int ReadFile(void* hFile, void* lpBuffer, uint numberOfBytesToRead, uint* lpNumberOfBytesRead, _OVERLAPPED* lpOverlapped);

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern int D3DXCreateSprite(IDirect3DDevice9* pDevice, ID3DXSprite** ppSprite);

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern int D3DXCreateTextureFromFileInMemory(IDirect3DDevice9* pDevice, void* pSrcData, uint srcDataSize, IDirect3DTexture9** ppTexture);

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern uint adler32(uint adler, byte* buffer, uint length);

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern int compress2(byte* destination, uint* destinationLength, byte* source, uint sourceLength, int level);

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern int compress(byte* destination, uint* destinationLength, byte* source, uint sourceLength);

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern int uncompress(byte* destination, uint* destinationLength, byte* source, uint sourceLength);

    /// <summary>
    /// C runtime startup and error helpers: a fiber identity, fatal runtime error exit, and stack
    /// cookie setup.
    /// </summary>
    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern void* _getFiberPtrId();

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public static extern void _amsg_exit(int errorNumber);

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity()]
    public static extern void __security_init_cookie();

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public static extern void Sleep(uint milliseconds);

    /// <summary>
    /// These throw the module load exceptions; the Cleanup and LanguageSupportInitialize handlers
    /// below use them to pass on the failure message and any inner or nested exceptions.
    /// </summary>
    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public static extern void ThrowModuleLoadException(string errorMessage, Exception innerException);

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public static extern void ThrowModuleLoadException(string errorMessage);

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public static extern void ThrowModuleLoadFailure();

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public static extern void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException);

    /// <summary>
    /// Registers a handler for domain unload; InitializeUninitializer passes DomainUnload here.
    /// </summary>
    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public static extern void RegisterModuleUninitializer(EventHandler handler);

    /// <summary>
    /// Runs the C runtime's exit processing without ending the process; UninitializeDefaultDomain
    /// calls it only after native startup completed.
    /// </summary>
    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public static extern void _cexit();

    /// <summary>
    /// _encode_pointer turns a pointer into the encoded form that the exit lists store,
    /// _decode_pointer reverses it, and _encoded_null gives the encoded form of null.
    /// </summary>
    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern void* _encode_pointer(void* pointer);

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern void* _decode_pointer(void* pointer);

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern void* _encoded_null();

    [MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity()]
    public unsafe static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* exceptionPointers);

    /// <summary>
    /// Acts as an assignment operator for a 16-bit half float: it copies the raw ushort bits with
    /// no conversion and returns the destination so that assignments can chain.
    /// </summary>
    [SpecialName]
    internal unsafe static D3DXFLOAT16* AssignFloat16(D3DXFLOAT16* @this, D3DXFLOAT16* other)
    {
        *(ushort*)@this = *(ushort*)other;
        return @this;
    }

    /// <summary>
    /// Frees the two int arrays that ConstructModelSubHeader allocated. Their pointers sit in int
    /// slots 12 and 15. The header block itself is left to the caller.
    /// </summary>
    internal unsafe static void DestroyModelSubHeader(global::Fable.ContentManagement.ModelSubHeader* @this)
    {
        delete((void*)(((int*)@this)[12]));
        delete((void*)(((int*)@this)[15]));
    }

    /// <summary>
    /// Behaves like a C++ deleting destructor. The arrays are always released, but the header block
    /// is freed only when bit 0 of flags is set, so flags 0 is for headers that live in memory the
    /// caller owns.
    /// </summary>
    internal unsafe static void* DeleteModelSubHeader(global::Fable.ContentManagement.ModelSubHeader* @this, uint flags)
    {
        DestroyModelSubHeader(@this);
        if ((flags & 1) != 0) delete(@this);
        return @this;
    }

    /// <summary>
    /// Widens to double for the native fabs and narrows the result back; float precision is kept
    /// because the absolute value is exact.
    /// </summary>
    internal static float fabsf(float _X)
    {
        return (float)fabs(_X);
    }

    internal static float abs(float _X)
    {
        return fabsf(_X);
    }

    /// <summary>
    /// Does not initialize anything: the vector keeps whatever bytes were already in its memory.
    /// Use the overload that takes x, y, z when values matter.
    /// </summary>
    internal unsafe static D3DXVECTOR3* ConstructVector3(D3DXVECTOR3* @this)
    {
        return @this;
    }

    /// <summary>
    /// Like the vector and quaternion versions, this leaves the contents untouched, so a matrix
    /// built this way holds garbage until something writes it.
    /// </summary>
    internal unsafe static D3DXMATRIX* ConstructMatrix(D3DXMATRIX* @this)
    {
        return @this;
    }

    internal unsafe static D3DXQUATERNION* ConstructQuaternion(D3DXQUATERNION* @this)
    {
        return @this;
    }

    /// <summary>
    /// Returns the 16 floats of the matrix in D3DX row-major order, _11 through _44, so indices 12
    /// to 14 are the translation row.
    /// </summary>
    internal unsafe static float* MatrixFloats(D3DXMATRIX* @this)
    {
        return (float*)@this;
    }

    /// <summary>
    /// Writes x = y = z = 0 and w = 1 as floats 0 to 3, the identity rotation.
    /// </summary>
    internal unsafe static D3DXQUATERNION* D3DXQuaternionIdentity(D3DXQUATERNION* pOut)
    {
        ((float*)pOut)[2] = 0F; ((float*)pOut)[1] = 0F; ((float*)pOut)[0] = 0F; ((float*)pOut)[3] = 1F;
        return pOut;
    }

    /// <summary>
    /// Reads one record laid out as tag (4 bytes), section size (4), byte count (4), then that many
    /// raw bytes. The 8-byte struct keeps the byte count in int 0 and a new copy of the bytes in
    /// int 1.
    /// </summary>
    internal unsafe static int ReadAmsk(AMSK* @this, sbyte* data, int length)
    {
        // Zeroing first makes the struct valid even if nothing else is set.
        memset(@this, 0, 8);
        int len = 0;
        len = len + 4;
        uint sectionSize = (uint)(*(int*)(data + len));
        len = len + 4;
        ((int*)@this)[0] = *(int*)(data + len);
        len = len + 4;
        ((int*)@this)[1] = (int)(@new((uint)((((int*)@this)[0]))));
        memcpy((void*)(((int*)@this)[1]), data + len, (uint)((((int*)@this)[0])));
        len = len + ((int*)@this)[0];
        // Returns the bytes consumed, 12 plus the payload; for example a count of 16 returns 28,
        // and the parent adds this to its offset.
        return len;
    }

    /// <summary>
    /// Writes no bytes and reports 0, so WriteAobj's offset and size field do not move for these
    /// records.
    /// </summary>
    internal unsafe static int WriteAmsk(AMSK* @this, sbyte* data)
    {
        return 0;
    }

    /// <summary>
    /// Like WriteAmsk, this contributes nothing to the output and returns 0.
    /// </summary>
    internal unsafe static int WriteXseq(XSEQ* @this, sbyte* data)
    {
        return 0;
    }

    /// <summary>
    /// Parses one 24-byte object record: name pointer in int 0, an int value in int 1, the AMSK
    /// array and its count in ints 2 and 3, and the 57-byte XSEQ array and its count in ints 4 and
    /// 5. Input is tag, size, NUL-terminated name, the int, then child records.
    /// </summary>
    internal unsafe static int ReadAobj(AOBJ* @this, sbyte* data, int length)
    {
        // Zero pointers and counts are required: the grow step copies count times the element size
        // from the old pointer and deletes it only when it is nonzero, so the first child copies
        // nothing.
        memset(@this, 0, 24);
        uint buf_pos = 0;
        buf_pos = buf_pos + 4;
        uint sectionSize = *(uint*)(data + buf_pos);
        buf_pos = buf_pos + 4;
        // start is taken before the name, so sectionSize counts the name, the int and every child
        // record, but not the 8-byte tag and size header.
        uint start = buf_pos;
        ((int*)@this)[0] = (int)(@new((uint)(strlen(data + buf_pos) + 1)));
        strcpy((sbyte*)(((int*)@this)[0]), data + buf_pos);
        buf_pos = buf_pos + (strlen(data + buf_pos) + 1);
        ((int*)@this)[1] = *(int*)(data + buf_pos);
        buf_pos = buf_pos + 4;
        // Stops once the bytes consumed since start reach sectionSize. A child that runs past the
        // end simply ends the loop on its next test.
        while (buf_pos - start < sectionSize)
        {
            // Child tags are compared as little-endian ints, so the constant built from
            // 'K','S','M','A' matches the bytes 'A','M','S','K' in file order.
            if (*(int*)(data + buf_pos) == (('K' << 24) | ('S' << 16) | ('M' << 8) | ('A' << 0)))
            {
                // Each AMSK record grows the array by one. A new block of count + 1 entries is
                // allocated, the old entries are copied and the old block deleted, so n records
                // cost n allocations and copies.
                uint newSize = (uint)((((int*)@this)[3]) + 1);
                // 536870911 is the largest count whose product with the 8-byte element size fits
                // in a uint; beyond it the request becomes uint.MaxValue.
                AMSK* temp = (AMSK*)(@new((uint)(newSize > 536870911 ? uint.MaxValue : newSize * 8)));
                memcpy(temp, (void*)(((int*)@this)[2]), (uint)((((int*)@this)[3]) * 8));
                if (((int*)@this)[2] != 0) delete((void*)(((int*)@this)[2]));
                ((int*)@this)[2] = (int)(temp);
                // The new record is parsed into the last slot, which is at index count because
                // count has not been incremented yet. The count rises only after the read.
                buf_pos = buf_pos + (uint)ReadAmsk((AMSK*)(((int*)@this)[2] + ((int*)@this)[3] * 8), data + buf_pos, (int)(sectionSize - buf_pos));
                ((int*)@this)[3] = (((int*)@this)[3]) + 1;
            }
            else if (*(int*)(data + buf_pos) == (('Q' << 24) | ('E' << 16) | ('S' << 8) | ('X' << 0)))
            {
                uint newSize = (uint)((((int*)@this)[5]) + 1);
                // XSEQ elements are 57 bytes and packed with no padding. 75350303 times 57 is
                // 4294967271, the largest product that fits in a uint.
                XSEQ* temp = (XSEQ*)(@new((uint)(newSize > 75350303 ? uint.MaxValue : newSize * 57)));
                memcpy(temp, (void*)(((int*)@this)[4]), (uint)((((int*)@this)[5]) * 57));
                if (((int*)@this)[4] != 0) delete((void*)(((int*)@this)[4]));
                ((int*)@this)[4] = (int)(temp);
                buf_pos = buf_pos + (uint)ReadXseq((XSEQ*)(((int*)@this)[4] + ((int*)@this)[5] * 57), data + buf_pos, (int)(sectionSize - buf_pos));
                ((int*)@this)[5] = (((int*)@this)[5]) + 1;
            }
            else
            {
                // An unknown tag is skipped using its own size field: it advances 8 bytes for the
                // tag and size plus the size, so a record of size 20 moves the offset by 28.
                buf_pos = buf_pos + 8 + *(uint*)(data + buf_pos + 4);
            }
        }
        // Returns the offset from the start of this record, including the 8-byte header, so the
        // parent can advance past the whole object.
        return (int)buf_pos;
    }

    /// <summary>
    /// Serializes an AOBJ in the layout ReadAobj expects. The first 4 bytes, where the tag belongs,
    /// are stepped over and not written. The size field is filled in only after all content is
    /// written.
    /// </summary>
    internal unsafe static int WriteAobj(AOBJ* @this, sbyte* data)
    {
        int i;
        uint buf_pos = 0;
        buf_pos = buf_pos + 4;
        // Keeps a pointer to the size slot so it can be back-patched once the length of the name
        // and children is known.
        uint* sizeOfBuffer = (uint*)(data + buf_pos);
        buf_pos = buf_pos + 4;
        uint bufPtr;
        // bufPtr marks the first byte counted by the size field, matching where ReadAobj sets
        // start.
        bufPtr = buf_pos;
        strcpy(data + buf_pos, (sbyte*)(((int*)@this)[0]));
        // The terminator is included, so a name of "ab" takes 3 bytes.
        buf_pos = buf_pos + (strlen(data + buf_pos) + 1);
        *(int*)(data + buf_pos) = ((int*)@this)[1];
        buf_pos = buf_pos + 4;
        // AMSK and XSEQ writers return 0, so these loops add nothing to the output today.
        for (i = 0; i < ((int*)@this)[3]; i++)
        {
            buf_pos = buf_pos + (uint)WriteAmsk((AMSK*)(((int*)@this)[2] + i * 8), data + buf_pos);
        }
        for (i = 0; i < ((int*)@this)[5]; i++)
        {
            buf_pos = buf_pos + (uint)WriteXseq((XSEQ*)(((int*)@this)[4] + i * 57), data + buf_pos);
        }
        (*sizeOfBuffer) = (uint)(buf_pos - bufPtr);
        return (int)buf_pos;
    }

    /// <summary>
    /// Reads a record with no separate section size: tag (4 bytes), byte count (4), then the
    /// payload. The 8-byte struct holds the count in int 0 and a newly allocated copy of the
    /// payload in int 1.
    /// </summary>
    internal unsafe static int ReadTmev(TMEV* @this, sbyte* data, int length)
    {
        memset(@this, 0, 8);
        int ptr = 0;
        ptr = ptr + 4;
        ((int*)@this)[0] = *(int*)(data + ptr);
        ptr = ptr + 4;
        ((int*)@this)[1] = (int)(@new((uint)((((int*)@this)[0]))));
        memcpy((void*)(((int*)@this)[1]), data + ptr, (uint)((((int*)@this)[0])));
        ptr = ptr + ((int*)@this)[0];
        // Returns 8 plus the payload length, which is the distance to the next sibling record.
        return ptr;
    }

    /// <summary>
    /// Writes the count at byte offset 4, since ptr / 4 is 1, and then the payload. The tag bytes
    /// at offset 0 are left as they were in the buffer, and the byte total matches what ReadTmev
    /// consumes.
    /// </summary>
    internal unsafe static int WriteTmev(TMEV* @this, sbyte* data)
    {
        int ptr = 0;
        ptr = ptr + 4;
        ((int*)data)[ptr / 4] = ((int*)@this)[0];
        ptr = ptr + 4;
        memcpy(data + ptr, (void*)(((int*)@this)[1]), (uint)((((int*)@this)[0])));
        ptr = ptr + ((int*)@this)[0];
        return ptr;
    }

    /// <summary>
    /// Same layout and handling as ReadTmev: tag, count, payload, with the struct holding the count
    /// and its own copy of the payload.
    /// </summary>
    internal unsafe static int ReadMvec(MVEC* @this, sbyte* data, int length)
    {
        memset(@this, 0, 8);
        int ptr = 0;
        ptr = ptr + 4;
        ((int*)@this)[0] = *(int*)(data + ptr);
        ptr = ptr + 4;
        ((int*)@this)[1] = (int)(@new((uint)((((int*)@this)[0]))));
        memcpy((void*)(((int*)@this)[1]), data + ptr, (uint)((((int*)@this)[0])));
        ptr = ptr + ((int*)@this)[0];
        return ptr;
    }

    /// <summary>
    /// Same as WriteTmev: count at offset 4, payload after it, tag bytes untouched, and 8 plus the
    /// count returned.
    /// </summary>
    internal unsafe static int WriteMvec(MVEC* @this, sbyte* data)
    {
        int ptr = 0;
        ptr = ptr + 4;
        ((int*)data)[ptr / 4] = ((int*)@this)[0];
        ptr = ptr + 4;
        memcpy(data + ptr, (void*)(((int*)@this)[1]), (uint)((((int*)@this)[0])));
        ptr = ptr + ((int*)@this)[0];
        return ptr;
    }

    /// <summary>
    /// Reads tag, section size and two ints; the two ints are copied into the 8-byte struct. It
    /// always returns 16 whatever the size field says.
    /// </summary>
    internal unsafe static int ReadXalo(XALO* @this, sbyte* data, int length)
    {
        memset(@this, 0, 8);
        int ptr = 0;
        ptr = ptr + 4;
        uint sectionSize = (uint)(((int*)data)[ptr / 4]);
        ptr = ptr + 4;
        ((int*)@this)[0] = (((int*)data)[ptr / 4]);
        ptr = ptr + 4;
        ((int*)@this)[1] = (((int*)data)[ptr / 4]);
        ptr = ptr + 4;
        return ptr;
    }

    /// <summary>
    /// Writes 8 as the section size, the byte length of the two ints that follow, and then both
    /// values. It returns 16, matching ReadXalo.
    /// </summary>
    internal unsafe static int WriteXalo(XALO* @this, sbyte* data)
    {
        int ptr = 0;
        ptr = ptr + 4;
        ((int*)data)[ptr / 4] = (8);
        ptr = ptr + 4;
        ((int*)data)[ptr / 4] = ((int*)@this)[0];
        ptr = ptr + 4;
        ((int*)data)[ptr / 4] = ((int*)@this)[1];
        ptr = ptr + 4;
        return ptr;
    }

    /// <summary>
    /// Parses a helper record into a 24-byte struct of three growable arrays: TMEV in ints 0 and 1,
    /// MVEC in ints 2 and 3, XALO in ints 4 and 5, each 8 bytes per element. The tag, size, loop
    /// and skip rules match ReadAobj, with no name or int before the children.
    /// </summary>
    internal unsafe static int ReadHlpr(HLPR* @this, sbyte* data, int length)
    {
        // Zeroed pointers and counts let the first grow of each array copy nothing and skip the
        // delete.
        memset(@this, 0, 24);
        uint buf_pos = 0;
        buf_pos = buf_pos + 4;
        uint sectionSize = (uint)(*(int*)(data + buf_pos));
        buf_pos = buf_pos + 4;
        uint start = buf_pos;
        // start is taken just after the 8-byte header, so sectionSize covers only the child
        // records.
        while (buf_pos - start < sectionSize)
        {
            if (*(int*)(data + buf_pos) == (('V' << 24) | ('E' << 16) | ('M' << 8) | ('T' << 0)))
            {
                uint newSize = (uint)((((int*)@this)[1]) + 1);
                TMEV* temp = (TMEV*)(@new((uint)(newSize > 536870911 ? uint.MaxValue : newSize * 8)));
                memcpy(temp, (void*)(((int*)@this)[0]), (uint)((((int*)@this)[1]) * 8));
                if (((int*)@this)[0] != 0) delete((void*)(((int*)@this)[0]));
                ((int*)@this)[0] = (int)(temp);
                // Parses into slot count of the new block, then increments the count. The fixed
                // 8-byte stride matches the element size used in the allocation.
                buf_pos = buf_pos + (uint)ReadTmev((TMEV*)(((int*)@this)[0] + ((int*)@this)[1] * 8), data + buf_pos, (int)(sectionSize - buf_pos));
                ((int*)@this)[1] = (((int*)@this)[1]) + 1;
            }
            else if (*(int*)(data + buf_pos) == (('C' << 24) | ('E' << 16) | ('V' << 8) | ('M' << 0)))
            {
                uint newSize = (uint)((((int*)@this)[3]) + 1);
                MVEC* temp = (MVEC*)(@new((uint)(newSize > 536870911 ? uint.MaxValue : newSize * 8)));
                memcpy(temp, (void*)(((int*)@this)[2]), (uint)((((int*)@this)[3]) * 8));
                if (((int*)@this)[2] != 0) delete((void*)(((int*)@this)[2]));
                ((int*)@this)[2] = (int)(temp);
                buf_pos = buf_pos + (uint)ReadMvec((MVEC*)(((int*)@this)[2] + ((int*)@this)[3] * 8), data + buf_pos, (int)(sectionSize - buf_pos));
                ((int*)@this)[3] = (((int*)@this)[3]) + 1;
            }
            else if (*(int*)(data + buf_pos) == (('O' << 24) | ('L' << 16) | ('A' << 8) | ('X' << 0)))
            {
                uint newSize = (uint)((((int*)@this)[5]) + 1);
                XALO* temp = (XALO*)(@new((uint)(newSize > 536870911 ? uint.MaxValue : newSize * 8)));
                memcpy(temp, (void*)(((int*)@this)[4]), (uint)((((int*)@this)[5]) * 8));
                if (((int*)@this)[4] != 0) delete((void*)(((int*)@this)[4]));
                ((int*)@this)[4] = (int)(temp);
                buf_pos = buf_pos + (uint)ReadXalo((XALO*)(((int*)@this)[4] + ((int*)@this)[5] * 8), data + buf_pos, (int)(sectionSize - buf_pos));
                ((int*)@this)[5] = (((int*)@this)[5]) + 1;
            }
            else
            {
                // An unrecognized child is skipped by its size field plus 8 header bytes.
                buf_pos = buf_pos + 8 + *(uint*)(data + buf_pos + 4);
            }
        }
        // Returns the bytes from the record start, including its header, so callers advance past
        // the whole helper.
        return (int)buf_pos;
    }

    /// <summary>
    /// Writes nothing and returns 0, so WriteCompiledAnimation emits no bytes for helpers.
    /// </summary>
    internal unsafe static int WriteHlpr(HLPR* @this, sbyte* data)
    {
        return 0;
    }

    /// <summary>
    /// Parses a whole animation buffer into a packed struct: 5 raw header bytes at offset 0, the
    /// AOBJ array pointer at 5 and its count at 9, the HLPR array pointer at 13 and its count at
    /// 17. These offsets are not 4-aligned, so the fields are reached through byte-pointer casts.
    /// </summary>
    internal unsafe static CompiledAnimation* ConstructCompiledAnimation(CompiledAnimation* @this, sbyte* data, int length)
    {
        *(int*)((sbyte*)@this + 5) = (0);
        *(int*)((sbyte*)@this + 9) = (0);
        *(int*)((sbyte*)@this + 13) = (0);
        *(int*)((sbyte*)@this + 17) = (0);
        // The input starts with three 4-byte fields, a NUL-terminated string and another 4-byte
        // field, all skipped. Then comes the section size for the body.
        uint buf_pos = 0;
        buf_pos = buf_pos + 4;
        buf_pos = buf_pos + 4;
        buf_pos = buf_pos + 4;
        buf_pos = buf_pos + (strlen(data + buf_pos) + 1);
        buf_pos = buf_pos + 4;
        uint sectionSize = (uint)(*(int*)(data + buf_pos));
        buf_pos = buf_pos + 4;
        // start is set before the 5 header bytes, so sectionSize counts them along with the child
        // records.
        uint start = buf_pos;
        memcpy(@this, data + buf_pos, 5);
        buf_pos = buf_pos + 5;
        while (buf_pos - start < sectionSize)
        {
            if (*(int*)(data + buf_pos) == (('J' << 24) | ('B' << 16) | ('O' << 8) | ('A' << 0)))
            {
                uint newSize = (uint)(*(int*)((sbyte*)@this + 9) + 1);
                // AOBJ elements are 24 bytes; 178956970 times 24 is 4294967280, the largest
                // product below the uint limit.
                AOBJ* temp = (AOBJ*)(@new((uint)(newSize > 178956970 ? uint.MaxValue : newSize * 24)));
                memcpy(temp, (void*)(*(int*)((sbyte*)@this + 5)), (uint)(*(int*)((sbyte*)@this + 9) * 24));
                if (*(int*)((sbyte*)@this + 5) != 0) delete((void*)(*(int*)((sbyte*)@this + 5)));
                *(int*)((sbyte*)@this + 5) = (int)(temp);
                // The new object is parsed into the slot at index count and the count is bumped
                // after the read, so the count always matches the filled slots.
                buf_pos = buf_pos + (uint)ReadAobj((AOBJ*)(*(int*)((sbyte*)@this + 5) + *(int*)((sbyte*)@this + 9) * 24), data + buf_pos, (int)(sectionSize - buf_pos));
                *(int*)((sbyte*)@this + 9) = *(int*)((sbyte*)@this + 9) + 1;
            }
            else if (*(int*)(data + buf_pos) == (('R' << 24) | ('P' << 16) | ('L' << 8) | ('H' << 0)))
            {
                uint newSize = (uint)(*(int*)((sbyte*)@this + 17) + 1);
                // HLPR elements are also 24 bytes, so the same overflow bound applies.
                HLPR* temp = (HLPR*)(@new((uint)(newSize > 178956970 ? uint.MaxValue : newSize * 24)));
                memcpy(temp, (void*)(*(int*)((sbyte*)@this + 13)), (uint)(*(int*)((sbyte*)@this + 17) * 24));
                if (*(int*)((sbyte*)@this + 13) != 0) delete((void*)(*(int*)((sbyte*)@this + 13)));
                *(int*)((sbyte*)@this + 13) = (int)(temp);
                buf_pos = buf_pos + (uint)ReadHlpr((HLPR*)(*(int*)((sbyte*)@this + 13) + *(int*)((sbyte*)@this + 17) * 24), data + buf_pos, (int)(sectionSize - buf_pos));
                *(int*)((sbyte*)@this + 17) = *(int*)((sbyte*)@this + 17) + 1;
            }
            else
            {
                // An unknown child is skipped using its size field plus 8 header bytes, as in the
                // nested readers.
                buf_pos = buf_pos + 8 + *(uint*)(data + buf_pos + 4);
            }
        }
        // Returns the struct, not a byte count, so the caller cannot learn how much input was
        // consumed.
        return @this;
    }

    /// <summary>
    /// Frees what ConstructCompiledAnimation allocated. For each 24-byte element, slots 0, 2 and 4
    /// are freed, since j steps by 2. For AOBJ these are the name, the AMSK array and the XSEQ
    /// array. For HLPR they are the TMEV, MVEC and XALO arrays. Then the two outer arrays are
    /// freed.
    /// </summary>
    internal unsafe static void DestroyCompiledAnimation(CompiledAnimation* @this)
    {
        int i, j;
        for (i = 0; i < *(int*)((sbyte*)@this + 9); i++)
        {
            for (j = 0; j < 6; j += 2) delete((void*)(((int*)(*(int*)((sbyte*)@this + 5) + i * 24))[j]));
        }
        for (i = 0; i < *(int*)((sbyte*)@this + 17); i++)
        {
            for (j = 0; j < 6; j += 2) delete((void*)(((int*)(*(int*)((sbyte*)@this + 13) + i * 24))[j]));
        }
        delete((void*)(*(int*)((sbyte*)@this + 5)));
        delete((void*)(*(int*)((sbyte*)@this + 13)));
    }

    /// <summary>
    /// Runs the no-op quaternion constructor on the key's Value, so the key's time and value stay
    /// as they were in memory.
    /// </summary>
    internal unsafe static _D3DXKEY_QUATERNION* ConstructKeyQuaternion(_D3DXKEY_QUATERNION* @this)
    {
        ConstructQuaternion(&((_D3DXKEY_QUATERNION*)@this)->Value);
        return @this;
    }

    internal unsafe static _D3DXKEY_VECTOR3* ConstructKeyVector3(_D3DXKEY_VECTOR3* @this)
    {
        ConstructVector3(&((_D3DXKEY_VECTOR3*)@this)->Value);
        return @this;
    }

    /// <summary>
    /// Writes an animation in the layout ConstructCompiledAnimation reads. The first 12 bytes are
    /// stepped over and not written, the skipped name becomes one NUL byte, and the size field is
    /// back-patched after the 5 header bytes and all children.
    /// </summary>
    internal unsafe static int WriteCompiledAnimation(CompiledAnimation* @this, sbyte* data)
    {
        int i;
        uint buf_pos = 0;
        buf_pos = buf_pos + 4;
        buf_pos = buf_pos + 4;
        buf_pos = buf_pos + 4;
        // A lone 0 byte is an empty string, which the reader steps over as strlen plus 1, that is
        // 1 byte.
        data[buf_pos] = 0;
        buf_pos = buf_pos + 1;
        buf_pos = buf_pos + 4;
        uint* sizeOfBuffer = (uint*)(data + buf_pos);
        buf_pos = buf_pos + 4;
        uint bufPtr;
        // bufPtr is where the reader sets start, so the patched size covers the header bytes and
        // children.
        bufPtr = buf_pos;
        memcpy(data + buf_pos, @this, 5);
        buf_pos = buf_pos + 5;
        // Helpers are written before objects. The reader accepts tags in any order, so the order
        // does not matter when reading back.
        for (i = 0; i < *(int*)((sbyte*)@this + 17); i++)
        {
            buf_pos = buf_pos + (uint)WriteHlpr((HLPR*)(*(int*)((sbyte*)@this + 13) + i * 24), data + buf_pos);
        }
        for (i = 0; i < *(int*)((sbyte*)@this + 9); i++)
        {
            buf_pos = buf_pos + (uint)WriteAobj((AOBJ*)(*(int*)((sbyte*)@this + 5) + i * 24), data + buf_pos);
        }
        (*sizeOfBuffer) = (uint)(buf_pos - bufPtr);
        return (int)buf_pos;
    }

    /// <summary>
    /// Stores x, y and z as floats 0, 1 and 2 and returns the vector so that calls can be nested.
    /// </summary>
    internal unsafe static D3DXVECTOR3* ConstructVector3(D3DXVECTOR3* @this, float x, float y, float z)
    {
        ((float*)@this)[0] = (x);
        ((float*)@this)[1] = (y);
        ((float*)@this)[2] = (z);
        return @this;
    }

    internal unsafe static float* VectorFloats(D3DXVECTOR3* @this)
    {
        return (float*)@this;
    }

    /// <summary>
    /// Copies 64 bytes, that is 16 floats in row-major order, from f; f must point to at least that
    /// many.
    /// </summary>
    internal unsafe static D3DXMATRIX* ConstructMatrix(D3DXMATRIX* @this, float* f)
    {
        memcpy(@this, f, 64);
        return @this;
    }

    internal unsafe static float* ConstMatrixFloats(D3DXMATRIX* @this)
    {
        return (float*)@this;
    }

    /// <summary>
    /// Stores x, y, z, w as floats 0 to 3, the D3DX quaternion layout that D3DXQuaternionIdentity
    /// also assumes.
    /// </summary>
    internal unsafe static D3DXQUATERNION* ConstructQuaternion(D3DXQUATERNION* @this, float x, float y, float z, float w)
    {
        ((float*)@this)[0] = (x);
        ((float*)@this)[1] = (y);
        ((float*)@this)[2] = (z);
        ((float*)@this)[3] = (w);
        return @this;
    }

    internal unsafe static float* QuaternionFloats(D3DXQUATERNION* @this)
    {
        return (float*)@this;
    }

    /// <summary>
    /// The frame and matrix constructors leave their memory untouched, and the memset then zeroes
    /// all 176 bytes. Every field, including both matrices, therefore starts as all zero, not as
    /// identity.
    /// </summary>
    internal unsafe static global::Fable.ContentManagement.D3DXEXTENDEDFRAME* ConstructExtendedFrame(global::Fable.ContentManagement.D3DXEXTENDEDFRAME* @this)
    {
        ConstructFrame((_D3DXFRAME*)@this);
        ConstructMatrix((D3DXMATRIX*)((sbyte*)@this + 96));
        memset(@this, 0, 176);
        return @this;
    }

    /// <summary>
    /// Only runs the no-op matrix constructor on the transformation, so the frame keeps its
    /// existing bytes.
    /// </summary>
    internal unsafe static _D3DXFRAME* ConstructFrame(_D3DXFRAME* @this)
    {
        ConstructMatrix(&((_D3DXFRAME*)@this)->TransformationMatrix);
        return @this;
    }

    /// <summary>
    /// Decodes the 16-bit format FloatToS11e4 writes. Bit 15 is the sign, bits 11 to 14 are a 4-bit
    /// exponent e, and bits 0 to 10 are an 11-bit mantissa m. The value is ±m / 2^(19 - e).
    /// </summary>
    internal unsafe static float S11e4ToFloat(s11e4* temp)
    {
        float result;
        // In C# '-' binds tighter than '<<', so the divisor is 1 << (19 - e). With e = 8 and m =
        // 1024 this gives 1024 / 2048 = 0.5.
        if ((((short*)temp)[0] & (1 << 15)) != 0)
            result = (float)((-(float)((((short*)temp)[0] & 0x7FF))) / (1 << 19 - ((((short*)temp)[0]) >> 11 & 15)));
        else
            result = (float)((float)((((short*)temp)[0]) & 0x7FF) / (1 << 19 - ((((short*)temp)[0]) >> 11 & 15)));
        return result;
    }

    /// <summary>
    /// The low 11 bits are a two's-complement integer from -1024 to 1023, scaled by 1/1023. For
    /// example 1023 gives 1.0, 2047 becomes -1 and gives about -0.000978, and 1024 becomes -1024
    /// and gives about -1.001.
    /// </summary>
    internal unsafe static float UnpackX(PackedXYZ* @this)
    {
        int value = ((int*)@this)[0] & 0x7FF;
        if (value > 1023)
            value -= 2048;
        return (float)(value / 1023.0);
    }

    internal unsafe static float UnpackY(PackedXYZ* @this)
    {
        // Y takes bits 11 to 21 with the same sign rule and scaling as X.
        int value = (((int*)@this)[0] >> 11) & 0x7FF;
        if (value > 1023)
            value -= 2048;
        return (float)(value / 1023.0);
    }

    internal unsafe static float UnpackZ(PackedXYZ* @this)
    {
        // Z has only 10 bits, bits 22 to 31, so values above 511 wrap by 1024 and the scale is
        // 1/511. The mask removes the sign bits that the arithmetic shift brings in.
        int value = (((int*)@this)[0] >> 22) & 0x3FF;
        if (value > 511)
            value -= 1024;
        return (float)(value / 511.0);
    }

    /// <summary>
    /// Zeroes all 124 bytes, so every count, pointer and scale in the mesh record starts at 0.
    /// </summary>
    internal unsafe static SUBM* ConstructSubm(SUBM* @this)
    {
        memset(@this, 0, 124);
        return @this;
    }

    /// <summary>
    /// Copies the 3x3 rotation part and the translation row of a row-major matrix into floats 1 to
    /// 12 of the record. It skips indices 3, 7, 11 and 15, the fourth column, and leaves float 0
    /// unchanged.
    /// </summary>
    internal unsafe static void SetDummyMatrix(HDMY* @this, D3DXMATRIX* mat)
    {
        ((Single*)@this)[1] = *ConstMatrixFloats(mat);
        ((Single*)@this)[2] = (ConstMatrixFloats(mat))[1];
        ((Single*)@this)[3] = (ConstMatrixFloats(mat))[2];
        ((Single*)@this)[4] = (ConstMatrixFloats(mat))[4];
        ((Single*)@this)[5] = (ConstMatrixFloats(mat))[5];
        ((Single*)@this)[6] = (ConstMatrixFloats(mat))[6];
        ((Single*)@this)[7] = (ConstMatrixFloats(mat))[8];
        ((Single*)@this)[8] = (ConstMatrixFloats(mat))[9];
        ((Single*)@this)[9] = (ConstMatrixFloats(mat))[10];
        ((Single*)@this)[10] = (ConstMatrixFloats(mat))[12];
        ((Single*)@this)[11] = (ConstMatrixFloats(mat))[13];
        ((Single*)@this)[12] = (ConstMatrixFloats(mat))[14];
    }

    /// <summary>
    /// Only the translation row, matrix floats 12 to 14, goes into floats 1 to 3. Rotation and
    /// scale are dropped.
    /// </summary>
    internal unsafe static void SetPointMatrix(HPNT* @this, D3DXMATRIX* mat)
    {
        ((Single*)@this)[1] = (ConstMatrixFloats(mat))[12];
        ((Single*)@this)[2] = (ConstMatrixFloats(mat))[13];
        ((Single*)@this)[3] = (ConstMatrixFloats(mat))[14];
    }

    /// <summary>
    /// Expands a mesh's packed vertices into full-precision Vertex records. Int slot 25 is the byte
    /// size of each vertex, as the strides show, and with int slot 12 it picks the decoder. Slot 9
    /// is the vertex count, slot 27 the vertex data, float slots 17 to 19 the per-axis scale and 21
    /// to 23 the offset. The output must hold count entries.
    /// </summary>
    internal unsafe static void GetVertices(SUBM* @this, Vertex* vertices)
    {
        int i;
        // Each branch computes position as unpacked value times scale plus offset. Packed x = 512
        // gives 512 / 1023, about 0.5005; with scale 2 and offset 1 that becomes about 2.001.
        if (((int*)@this)[25] == 12 && ((int*)@this)[12] == 4)
        {
            Vertex_12_4* verts = (Vertex_12_4*)(((int*)@this)[27]);
            int nVerts = ((int*)@this)[9];
            for (i = 0; i < nVerts; i++)
            {
                vertices[i].x = UnpackX(&verts[i].x);
                vertices[i].y = UnpackY(&verts[i].x);
                vertices[i].z = UnpackZ(&verts[i].x);
                vertices[i].x *= ((float*)@this)[17];
                vertices[i].y *= ((float*)@this)[18];
                vertices[i].z *= ((float*)@this)[19];
                vertices[i].x += ((float*)@this)[21];
                vertices[i].y += ((float*)@this)[22];
                vertices[i].z += ((float*)@this)[23];
                vertices[i].nx = UnpackX(&verts[i].nx);
                vertices[i].ny = UnpackY(&verts[i].nx);
                vertices[i].nz = UnpackZ(&verts[i].nx);
                vertices[i].u = S11e4ToFloat(&verts[i].u);
                vertices[i].v = S11e4ToFloat(&verts[i].v);
            }
        }
        else if (((int*)@this)[25] == 20 && ((int*)@this)[12] == 4)
        {
            Vertex_20_4* verts = (Vertex_20_4*)(((int*)@this)[27]);
            int nVerts = ((int*)@this)[9];
            for (i = 0; i < nVerts; i++)
            {
                vertices[i].x = UnpackX(&verts[i].XYZ);
                vertices[i].y = UnpackY(&verts[i].XYZ);
                vertices[i].z = UnpackZ(&verts[i].XYZ);
                vertices[i].x *= ((float*)@this)[17];
                vertices[i].y *= ((float*)@this)[18];
                vertices[i].z *= ((float*)@this)[19];
                vertices[i].x += ((float*)@this)[21];
                vertices[i].y += ((float*)@this)[22];
                vertices[i].z += ((float*)@this)[23];
                vertices[i].nx = UnpackX(&verts[i].nX);
                vertices[i].ny = UnpackY(&verts[i].nX);
                vertices[i].nz = UnpackZ(&verts[i].nX);
                vertices[i].u = S11e4ToFloat(&verts[i].u);
                vertices[i].v = S11e4ToFloat(&verts[i].v);
            }
        }
        else if (((int*)@this)[25] == 20 && ((int*)@this)[12] == 6)
        {
            Vertex_20_6* verts = (Vertex_20_6*)(((int*)@this)[27]);
            int nVerts = ((int*)@this)[9];
            for (i = 0; i < nVerts; i++)
            {
                vertices[i].x = UnpackX(&verts[i].XYZ);
                vertices[i].y = UnpackY(&verts[i].XYZ);
                vertices[i].z = UnpackZ(&verts[i].XYZ);
                vertices[i].x *= ((float*)@this)[17];
                vertices[i].y *= ((float*)@this)[18];
                vertices[i].z *= ((float*)@this)[19];
                vertices[i].x += ((float*)@this)[21];
                vertices[i].y += ((float*)@this)[22];
                vertices[i].z += ((float*)@this)[23];
                vertices[i].nx = UnpackX(&verts[i].nX);
                vertices[i].ny = UnpackY(&verts[i].nX);
                vertices[i].nz = UnpackZ(&verts[i].nX);
                vertices[i].u = S11e4ToFloat(&verts[i].u);
                vertices[i].v = S11e4ToFloat(&verts[i].v);
            }
        }
        else if (((int*)@this)[25] == 20 && ((int*)@this)[12] == 20)
        {
            // In this and other float branches the position is read as full floats but still
            // multiplied by the scale and offset, so those fields must be 1 and 0 for the values
            // to pass through unchanged.
            Vertex_20_20* verts = (Vertex_20_20*)(((int*)@this)[27]);
            int nVerts = ((int*)@this)[9];
            for (i = 0; i < nVerts; i++)
            {
                vertices[i].x = verts[i].XYZ.x;
                vertices[i].y = verts[i].XYZ.y;
                vertices[i].z = verts[i].XYZ.z;
                vertices[i].x *= ((float*)@this)[17];
                vertices[i].y *= ((float*)@this)[18];
                vertices[i].z *= ((float*)@this)[19];
                vertices[i].x += ((float*)@this)[21];
                vertices[i].y += ((float*)@this)[22];
                vertices[i].z += ((float*)@this)[23];
                vertices[i].nx = UnpackX(&verts[i].nX);
                vertices[i].ny = UnpackY(&verts[i].nX);
                vertices[i].nz = UnpackZ(&verts[i].nX);
                vertices[i].u = S11e4ToFloat(&verts[i].u);
                vertices[i].v = S11e4ToFloat(&verts[i].v);
            }
        }
        else if (((int*)@this)[25] == 28 && ((int*)@this)[12] == 6)
        {
            Vertex_28_6* verts = (Vertex_28_6*)(((int*)@this)[27]);
            int nVerts = ((int*)@this)[9];
            for (i = 0; i < nVerts; i++)
            {
                vertices[i].x = UnpackX(&verts[i].XYZ);
                vertices[i].y = UnpackY(&verts[i].XYZ);
                vertices[i].z = UnpackZ(&verts[i].XYZ);
                vertices[i].x *= ((float*)@this)[17];
                vertices[i].y *= ((float*)@this)[18];
                vertices[i].z *= ((float*)@this)[19];
                vertices[i].x += ((float*)@this)[21];
                vertices[i].y += ((float*)@this)[22];
                vertices[i].z += ((float*)@this)[23];
                vertices[i].nx = UnpackX(&verts[i].nX);
                vertices[i].ny = UnpackY(&verts[i].nX);
                vertices[i].nz = UnpackZ(&verts[i].nX);
                vertices[i].u = S11e4ToFloat(&verts[i].u);
                vertices[i].v = S11e4ToFloat(&verts[i].v);
            }
        }
        else if (((int*)@this)[25] == 28 && ((int*)@this)[12] == 20)
        {
            Vertex_28_20* verts = (Vertex_28_20*)(((int*)@this)[27]);
            int nVerts = ((int*)@this)[9];
            for (i = 0; i < nVerts; i++)
            {
                vertices[i].x = verts[i].XYZ.x;
                vertices[i].y = verts[i].XYZ.y;
                vertices[i].z = verts[i].XYZ.z;
                vertices[i].x *= ((float*)@this)[17];
                vertices[i].y *= ((float*)@this)[18];
                vertices[i].z *= ((float*)@this)[19];
                vertices[i].x += ((float*)@this)[21];
                vertices[i].y += ((float*)@this)[22];
                vertices[i].z += ((float*)@this)[23];
                vertices[i].nx = UnpackX(&verts[i].nX);
                vertices[i].ny = UnpackY(&verts[i].nX);
                vertices[i].nz = UnpackZ(&verts[i].nX);
                vertices[i].u = S11e4ToFloat(&verts[i].u);
                vertices[i].v = S11e4ToFloat(&verts[i].v);
            }
        }
        else if (((int*)@this)[25] == 28 && ((int*)@this)[12] == 22)
        {
            Vertex_28_22* verts = (Vertex_28_22*)(((int*)@this)[27]);
            int nVerts = ((int*)@this)[9];
            // No struct is used here; fields are read at fixed byte offsets within each 28-byte
            // vertex. Position floats are at 0, 4 and 8, the packed normal at 12, u at 16 and v at
            // 18.
            for (i = 0; i < nVerts; i++)
            {
                sbyte* vert = (sbyte*)verts + i * 28;
                vertices[i].x = *(float*)(vert);
                vertices[i].y = *(float*)(vert + 4);
                vertices[i].z = *(float*)(vert + 8);
                vertices[i].x *= ((float*)@this)[17];
                vertices[i].y *= ((float*)@this)[18];
                vertices[i].z *= ((float*)@this)[19];
                vertices[i].x += ((float*)@this)[21];
                vertices[i].y += ((float*)@this)[22];
                vertices[i].z += ((float*)@this)[23];
                vertices[i].nx = UnpackX((PackedXYZ*)(vert + 12));
                vertices[i].ny = UnpackY((PackedXYZ*)(vert + 12));
                vertices[i].nz = UnpackZ((PackedXYZ*)(vert + 12));
                vertices[i].u = S11e4ToFloat((s11e4*)(vert + 16));
                vertices[i].v = S11e4ToFloat((s11e4*)(vert + 18));
            }
        }
        else if (((int*)@this)[25] == 36 && ((int*)@this)[12] == 4)
        {
            Vertex_36_4* verts = (Vertex_36_4*)(((int*)@this)[27]);
            int nVerts = ((int*)@this)[9];
            for (i = 0; i < nVerts; i++)
            {
                vertices[i].x = verts[i].XYZ.x;
                vertices[i].y = verts[i].XYZ.y;
                vertices[i].z = verts[i].XYZ.z;
                vertices[i].x *= ((float*)@this)[17];
                vertices[i].y *= ((float*)@this)[18];
                vertices[i].z *= ((float*)@this)[19];
                vertices[i].x += ((float*)@this)[21];
                vertices[i].y += ((float*)@this)[22];
                vertices[i].z += ((float*)@this)[23];
                // The only format whose normal and texture coordinates are stored as plain floats
                // and copied without decoding.
                vertices[i].nx = verts[i].nX;
                vertices[i].ny = verts[i].nY;
                vertices[i].nz = verts[i].nZ;
                vertices[i].u = verts[i].u;
                vertices[i].v = verts[i].v;
            }
        }
        else if (((int*)@this)[25] == 36 && ((int*)@this)[12] == 22)
        {
            Vertex_36_22* verts = (Vertex_36_22*)(((int*)@this)[27]);
            int nVerts = ((int*)@this)[9];
            for (i = 0; i < nVerts; i++)
            {
                vertices[i].x = verts[i].XYZ.x;
                vertices[i].y = verts[i].XYZ.y;
                vertices[i].z = verts[i].XYZ.z;
                vertices[i].x *= ((float*)@this)[17];
                vertices[i].y *= ((float*)@this)[18];
                vertices[i].z *= ((float*)@this)[19];
                vertices[i].x += ((float*)@this)[21];
                vertices[i].y += ((float*)@this)[22];
                vertices[i].z += ((float*)@this)[23];
                vertices[i].nx = UnpackX(&verts[i].nX);
                vertices[i].ny = UnpackY(&verts[i].nX);
                vertices[i].nz = UnpackZ(&verts[i].nX);
                vertices[i].u = S11e4ToFloat(&verts[i].u);
                vertices[i].v = S11e4ToFloat(&verts[i].v);
            }
        }
        else
        {
            throw new Exception("Sorry, just had an aneurysm: Unknown vertex format.");
        }
    }

    /// <summary>
    /// Copies 8 bytes of per-vertex bone data into 9-byte VertexBones records and sets the ninth
    /// byte to 0. The output buffer needs 9 times the vertex count bytes.
    /// </summary>
    internal unsafe static void GetVertexBones(SUBM* @this, VertexBones* bones)
    {
        int i;
        // The bytes start 4 bytes into each vertex for 20/4 and 28/6, and 12 bytes in for 28/20
        // and 36/22. The other formats GetVertices accepts throw here.
        if (((int*)@this)[25] == 20 && ((int*)@this)[12] == 4)
        {
            Vertex_20_4* verts = (Vertex_20_4*)(((int*)@this)[27]);
            int nVerts = ((int*)@this)[9];
            for (i = 0; i < nVerts; i++)
            {
                memcpy((sbyte*)bones + i * 9, (sbyte*)verts + i * 20 + 4, 8);
                *((sbyte*)bones + i * 9 + 8) = 0;
            }
        }
        else if (((int*)@this)[25] == 28 && ((int*)@this)[12] == 6)
        {
            Vertex_28_6* verts = (Vertex_28_6*)(((int*)@this)[27]);
            int nVerts = ((int*)@this)[9];
            for (i = 0; i < nVerts; i++)
            {
                memcpy((sbyte*)bones + i * 9, (sbyte*)verts + i * 28 + 4, 8);
                *((sbyte*)bones + i * 9 + 8) = 0;
            }
        }
        else if (((int*)@this)[25] == 28 && ((int*)@this)[12] == 20)
        {
            Vertex_28_20* verts = (Vertex_28_20*)(((int*)@this)[27]);
            int nVerts = ((int*)@this)[9];
            for (i = 0; i < nVerts; i++)
            {
                memcpy((sbyte*)bones + i * 9, (sbyte*)verts + i * 28 + 12, 8);
                *((sbyte*)bones + i * 9 + 8) = 0;
            }
        }
        else if (((int*)@this)[25] == 36 && ((int*)@this)[12] == 22)
        {
            Vertex_36_22* verts = (Vertex_36_22*)(((int*)@this)[27]);
            int nVerts = ((int*)@this)[9];
            for (i = 0; i < nVerts; i++)
            {
                memcpy((sbyte*)bones + i * 9, (sbyte*)verts + i * 36 + 12, 8);
                *((sbyte*)bones + i * 9 + 8) = 0;
            }
        }
        else
        {
            throw new Exception("Sorry, just had an aneurysm: Unknown vertex format.");
        }
    }

    /// <summary>
    /// Same selection as SetDummyMatrix, the 3x3 part plus the translation row, but written to
    /// floats 3 to 14. Floats 0 to 2 keep their values.
    /// </summary>
    internal unsafe static void SetBoneChunk1Matrix(BONE_SUB_CHUNK_1* @this, D3DXMATRIX* mat)
    {
        ((Single*)@this)[3] = *ConstMatrixFloats(mat);
        ((Single*)@this)[4] = (ConstMatrixFloats(mat))[1];
        ((Single*)@this)[5] = (ConstMatrixFloats(mat))[2];
        ((Single*)@this)[6] = (ConstMatrixFloats(mat))[4];
        ((Single*)@this)[7] = (ConstMatrixFloats(mat))[5];
        ((Single*)@this)[8] = (ConstMatrixFloats(mat))[6];
        ((Single*)@this)[9] = (ConstMatrixFloats(mat))[8];
        ((Single*)@this)[10] = (ConstMatrixFloats(mat))[9];
        ((Single*)@this)[11] = (ConstMatrixFloats(mat))[10];
        ((Single*)@this)[12] = (ConstMatrixFloats(mat))[12];
        ((Single*)@this)[13] = (ConstMatrixFloats(mat))[13];
        ((Single*)@this)[14] = (ConstMatrixFloats(mat))[14];
    }

    /// <summary>
    /// Writes the transpose: source index r*4+c goes to c*4+r. So _12 at source 1 lands at 4, and
    /// the translation at 12 to 14 becomes column entries 3, 7 and 11.
    /// </summary>
    internal unsafe static void SetBoneChunk3Matrix(BONE_SUB_CHUNK_3* @this, D3DXMATRIX* mat)
    {
        ((Single*)@this)[0] = *ConstMatrixFloats(mat);
        ((Single*)@this)[4] = (ConstMatrixFloats(mat))[1];
        ((Single*)@this)[8] = (ConstMatrixFloats(mat))[2];
        ((Single*)@this)[12] = (ConstMatrixFloats(mat))[3];
        ((Single*)@this)[1] = (ConstMatrixFloats(mat))[4];
        ((Single*)@this)[5] = (ConstMatrixFloats(mat))[5];
        ((Single*)@this)[9] = (ConstMatrixFloats(mat))[6];
        ((Single*)@this)[13] = (ConstMatrixFloats(mat))[7];
        ((Single*)@this)[2] = (ConstMatrixFloats(mat))[8];
        ((Single*)@this)[6] = (ConstMatrixFloats(mat))[9];
        ((Single*)@this)[10] = (ConstMatrixFloats(mat))[10];
        ((Single*)@this)[14] = (ConstMatrixFloats(mat))[11];
        ((Single*)@this)[3] = (ConstMatrixFloats(mat))[12];
        ((Single*)@this)[7] = (ConstMatrixFloats(mat))[13];
        ((Single*)@this)[11] = (ConstMatrixFloats(mat))[14];
        ((Single*)@this)[15] = (ConstMatrixFloats(mat))[15];
    }

    /// <summary>
    /// Replaces the material array at int slot 41 with a zero-length block and sets the int at byte
    /// offset 75 to 0. Later growth can then copy and delete it like any other array.
    /// </summary>
    internal unsafe static void ResetMaterials(CompiledModel* @this)
    {
        delete((void*)(((int*)@this)[41]));
        MTRL* mat = (MTRL*)(@new(0));
        ((int*)@this)[41] = (int)(mat);
        *(int*)((sbyte*)@this + 75) = (0);
    }

    internal unsafe static sbyte* CopyXFileSafeString(sbyte* src)
    {
        sbyte* ret;
        int i;
        int length = (int)(strlen(src));
        if (src[0] >= '0' && src[0] <= '9')
        {
            // length grows by one for the prefix so that the replacement loop covers the whole new
            // string, including the last character.
            length++;
            ret = (sbyte*)(@new((uint)(length + 1)));
            strcpy(ret + 1, src);
            ret[0] = (sbyte)'X';
        }
        else
        {
            ret = (sbyte*)(@new((uint)(length + 1)));
            strcpy(ret, src);
        }
        // An empty source copies just the terminator, and the loop does not run.
        for (i = 0; i < length; i++)
        {
            if (ret[i] == ' ')
                ret[i] = (sbyte)'-';
            else if (ret[i] == '#')
                ret[i] = (sbyte)'_';
        }
        return ret;
    }

    /// <summary>
    /// Undoes CopyXFileSafeString in part. An 'X' followed by a digit is dropped and every '-'
    /// becomes a space, but '_' stays. "X3-door_1" comes back as "3 door_1", and a '-' that was in
    /// the name before the copy also comes back as a space.
    /// </summary>
    internal unsafe static sbyte* StringFromXFileString(sbyte* src)
    {
        sbyte* ret;
        int i;
        int length = (int)(strlen(src));
        if (src[0] == 'X' && src[1] >= '0' && src[1] <= '9')
        {
            // Allocates the source length plus 1 even though the prefix is dropped, so there is
            // one spare byte.
            ret = (sbyte*)(@new((uint)(length + 1)));
            strcpy(ret, src + 1);
        }
        else
        {
            ret = (sbyte*)(@new((uint)(length + 1)));
            strcpy(ret, src);
        }
        for (i = 0; i < length; i++)
        {
            if (ret[i] == '-')
                ret[i] = (sbyte)' ';
        }
        return ret;
    }

    /// <summary>
    /// Reads a header that has a variable part. First 48 fixed bytes, whose int slot 11 is a count
    /// N, then N ints copied into a new array at slot 12. Then 4 bytes into slot 13, then N - 1
    /// ints that are skipped, then a count M into slot 14, then M ints into a new array at slot 15.
    /// </summary>
    internal unsafe static global::Fable.ContentManagement.ModelSubHeader* ConstructModelSubHeader(global::Fable.ContentManagement.ModelSubHeader* @this, sbyte* data)
    {
        memset(@this, 0, 64);
        int ptr = 0;
        memcpy(@this, data + ptr, 48);
        ptr = ptr + 48;
        uint size = (uint)(((int*)@this)[11]);
        ((int*)@this)[12] = (int)(@new((uint)(size > 1073741823 ? uint.MaxValue : size * 4)));
        memcpy((void*)(((int*)@this)[12]), data + ptr, (uint)((((int*)@this)[11]) * 4));
        ptr = ptr + ((int*)@this)[11] * 4;
        memcpy((sbyte*)@this + 52, data + ptr, 4);
        ptr = ptr + 4;
        // For N = 2 and M = 3 the record spans 48 + 8 + 4 + 4 + 4 + 12 = 80 bytes. With N = 0 this
        // step moves back 4 bytes, so slot 14 reads the same 4 bytes as slot 13.
        ptr = ptr + (((int*)@this)[11] - 1) * 4;
        memcpy((sbyte*)@this + 56, data + ptr, 4);
        ptr = ptr + 4;
        size = (uint)(((int*)@this)[14]);
        ((int*)@this)[15] = (int)(@new((uint)(size > 1073741823 ? uint.MaxValue : size * 4)));
        memcpy((void*)(((int*)@this)[15]), data + ptr, (uint)((((int*)@this)[14]) * 4));
        ptr = ptr + ((int*)@this)[14] * 4;
        // The final offset is not returned, so the caller has to work out the record length
        // itself, for example as 52 + 8N + 4M.
        global::Fable.ContentManagement.ModelSubHeader* result = @this;
        return result;
    }

    internal static float sqrtf(float _X)
    {
        return (float)sqrt((double)_X);
    }

    internal static float sqrt(float _X)
    {
        return sqrtf(_X);
    }

    internal unsafe static D3DXVECTOR4* ConstructVector4(D3DXVECTOR4* @this)
    {
        return @this;
    }

    /// <summary>
    /// Parameter order is v1, result, v2. All three sums are computed as arguments before
    /// ConstructVector3 writes, so result may be the same vector as v1 or v2.
    /// </summary>
    internal unsafe static D3DXVECTOR3* AddVectors(D3DXVECTOR3* v1, D3DXVECTOR3* result, D3DXVECTOR3* v2)
    {
        ConstructVector3(result, (float)(((Single*)v1)[0] + ((Single*)v2)[0]), (float)(((Single*)v1)[1] + ((Single*)v2)[1]), (float)(((Single*)v1)[2] + ((Single*)v2)[2]));
        return result;
    }

    /// <summary>
    /// Multiplies by a reciprocal computed in double. A val of 0 gives an infinite factor, so
    /// components become ±infinity, or NaN for components that are 0.
    /// </summary>
    internal unsafe static D3DXVECTOR3* DivideVector(D3DXVECTOR3* v, D3DXVECTOR3* result, float val)
    {
        float fact;
        fact = (float)(1.0 / val);
        ConstructVector3(result, (float)(((Single*)v)[0] * fact), (float)(((Single*)v)[1] * fact), (float)(((Single*)v)[2] * fact));
        return result;
    }

    /// <summary>
    /// Sets the diagonal, floats 0, 5, 10 and 15, to 1 and the other twelve floats to 0.
    /// </summary>
    internal unsafe static D3DXMATRIX* D3DXMatrixIdentity(D3DXMATRIX* pOut)
    {
        ((float*)pOut)[14] = 0F; ((float*)pOut)[13] = 0F; ((float*)pOut)[12] = 0F; ((float*)pOut)[11] = 0F; ((float*)pOut)[9] = 0F; ((float*)pOut)[8] = 0F; ((float*)pOut)[7] = 0F; ((float*)pOut)[6] = 0F; ((float*)pOut)[4] = 0F; ((float*)pOut)[3] = 0F; ((float*)pOut)[2] = 0F; ((float*)pOut)[1] = 0F; ((float*)pOut)[15] = 1F; ((float*)pOut)[10] = 1F; ((float*)pOut)[5] = 1F; ((float*)pOut)[0] = 1F;
        return pOut;
    }

    /// <summary>
    /// Encodes to the 16-bit format S11e4ToFloat decodes, always with exponent 8. The mantissa is m
    /// / 2048, found by greedy binary expansion. For 0.75: n = 1 sets bit 10 and leaves 0.25, n = 2
    /// sets bit 9, so m = 1536 and 1536 / 2048 = 0.75.
    /// </summary>
    internal unsafe static void FloatToS11e4(s11e4* temp, float fp)
    {
        ((short*)temp)[0] = (0);
        if (fp < 0)
        {
            fp = -fp;
            ((short*)temp)[0] = unchecked((short)(1 << 15));
        }
        // Multiplying by 256 and dividing by 1 << 8 cancel out, so fp enters the loop unchanged.
        fp *= 256;
        int n;
        int e = 8;
        fp /= (1 << e);
        // Each bit is tried once, so magnitudes of 1 or more saturate at 2047/2048 and anything
        // below 1/2048 truncates to 0. A negative input keeps its sign bit even when m is 0.
        for (n = 1; n <= 11; n++)
        {
            if (fp >= 1.0f / (1 << n))
            {
                ((short*)temp)[0] |= (short)(1 << 11 - n);
                fp -= 1.0f / (1 << n);
            }
        }
        ((short*)temp)[0] |= (short)(e << 11);
    }

    /// <summary>
    /// Scales by 1023, truncates toward zero and adds 2048 to negatives to get 11-bit two's
    /// complement. -0.5 becomes -511, stored as 1537, which UnpackX turns back into about -0.4995.
    /// Expects the component in -1 to 1 so the value fits in 11 bits.
    /// </summary>
    internal unsafe static void PackX(PackedXYZ* @this, float component)
    {
        int value = (int)(component * 1023.0);
        if (value < 0) value += 2048;
        ((int*)@this)[0] = (((int*)@this)[0] & ~((1 << 11) - 1)) | value;
    }

    /// <summary>
    /// Same as PackX but for bits 11 to 21. The mask clears only those bits, because '-' binds
    /// tighter than '&lt;&lt;' in ((1 &lt;&lt; 11) - 1 &lt;&lt; 11).
    /// </summary>
    internal unsafe static void PackY(PackedXYZ* @this, float component)
    {
        int value = (int)(component * 1023.0);
        if (value < 0) value += 2048;
        ((int*)@this)[0] = (((int*)@this)[0] & ~((1 << 11) - 1 << 11)) | (value << 11);
    }

    /// <summary>
    /// Z uses 10 bits, 22 to 31, with a scale of 511 and a wrap of 1024. Values of 512 or more set
    /// the int's sign bit, which UnpackZ masks off again.
    /// </summary>
    internal unsafe static void PackZ(PackedXYZ* @this, float component)
    {
        int value = (int)(component * 511.0);
        if (value < 0) value += 1024;
        ((int*)@this)[0] = (((int*)@this)[0] & ~((1 << 10) - 1 << 22)) | (value << 22);
    }

    /// <summary>
    /// These callbacks for D3DX hierarchy loading report success (0) and release nothing.
    /// </summary>
    internal unsafe static int DestroyFrame(global::Fable.ContentManagement.AllocateHierarchy* @this, _D3DXFRAME* pFrameToFree)
    {
        return 0;
    }

    internal unsafe static int DestroyMeshContainer(global::Fable.ContentManagement.AllocateHierarchy* @this, _D3DXMESHCONTAINER* pMeshContainerToFree)
    {
        return 0;
    }

    internal unsafe static ID3DXAllocateHierarchy* ConstructAllocateHierarchy(ID3DXAllocateHierarchy* @this)
    {
        return @this;
    }

    /// <summary>
    /// Integer exponents go to PowInt instead of the native double pow.
    /// </summary>
    internal static double pow(double _X, int _Y)
    {
        return PowInt(_X, _Y);
    }

    /// <summary>
    /// Exponentiation by squaring. For 3^5 (binary 101): Z = 3, X = 9; bit 0 leaves Z alone and X =
    /// 81; then Z = 243 and the exponent reaches 0. A negative exponent returns 1 / Z, and an
    /// exponent of 0 returns 1.
    /// </summary>
    internal static double PowInt(double _X, int _Y)
    {
        uint exponent;
        // With int.MinValue the negation wraps in unchecked arithmetic, but the uint
        // reinterpretation still gives the correct magnitude of 2^31.
        if (_Y >= 0)
            exponent = (uint)_Y;
        else
            exponent = (uint)(-_Y);
        double _Z = 1.0;
        while (true)
        {
            if ((exponent & 1) != 0) _Z *= _X;
            exponent >>= 1;
            if (exponent == 0)
                break;
            _X *= _X;
        }
        double result;
        if (_Y < 0)
            result = 1.0 / _Z;
        else
            result = (_Z);
        return result;
    }

    /// <summary>
    /// __native_dllmain_reason holds uint.MaxValue outside DllMain. Windows uses 1 for process
    /// attach and 0 for process detach, which the next two checks test.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInDllMain()
    {
        return __native_dllmain_reason != uint.MaxValue;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInProcessAttach()
    {
        return __native_dllmain_reason == 1;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInProcessDetach()
    {
        return __native_dllmain_reason == 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInVcclrit()
    {
        return __native_vcclrit_reason != uint.MaxValue;
    }

    /// <summary>
    /// Managed code is allowed outside DllMain, inside the vcclrit path, or when the reason is
    /// neither process attach nor process detach, as with the thread notifications.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsSafeForManagedCode()
    {
        if (__native_dllmain_reason == uint.MaxValue)
            return true;
        if (__native_vcclrit_reason != uint.MaxValue)
            return true;
        return __native_dllmain_reason != 1 && __native_dllmain_reason != 0;
    }

    /// <summary>
    /// Ignores cookie and returns 0; the KeepAlive call involves no object from the caller.
    /// </summary>
    internal unsafe static int DoNothing(void* cookie)
    {
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    /// <summary>
    /// True when the process is not initialized yet, or when this is the default domain, its setup
    /// has not run and native startup is still uninitialized.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NeedsInitialization()
    {
        return (IsNotInitialized() && !ProcessInitialized) || (IsInDefaultDomain() && !InitializedDefaultDomain && __native_startup_state == __enative_startup_state.__uninitialized);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NeedsUninitialization()
    {
        return UninitializationPending;
    }

    internal static void InitializeInitialized()
    {
        Initialized = 0;
    }

    internal static void InitializeUninitialized()
    {
        Uninitialized = 0;
    }

    internal static void InitializeIsDefaultDomain()
    {
        IsDefaultDomain = false;
    }

    internal static void InitializePerProcessState()
    {
        InitializedPerProcess = CrtImplementationDetails.Progress.State.NotStarted;
    }

    internal static void InitializeNativeState()
    {
        InitializedNative = CrtImplementationDetails.Progress.State.NotStarted;
    }

    internal static void InitializePerAppDomainState()
    {
        InitializedPerAppDomain = CrtImplementationDetails.Progress.State.NotStarted;
    }

    internal static void InitializeVtablesState()
    {
        InitializedVtables = CrtImplementationDetails.Progress.State.NotStarted;
    }

    /// <summary>
    /// Stores this step's failure message in the GC root before marking the default domain. If the
    /// step throws, the handler in LanguageSupportInitialize reads the message back with
    /// GcRootToString and reports it.
    /// </summary>
    internal unsafe static void InitializeDefaultAppDomain(CrtImplementationDetails.LanguageSupport* support)
    {
        AssignGcRoot((GcRoot*)support, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        MarkDefaultDomain();
    }

    /// <summary>
    /// The failure message is set first for the same reason; then DomainUnload is registered so
    /// that unloading runs the app-domain exit callbacks.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static void InitializeUninitializer(CrtImplementationDetails.LanguageSupport* support)
    {
        AssignGcRoot((GcRoot*)support, "The C++ module failed to load during registration for the unload events.\n");
        RegisterModuleUninitializer(DomainUnload);
    }

    internal static void UninitializeAppDomain()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// Runs the process exit callbacks before touching native state. _cexit runs and the native
    /// startup state resets only if native startup had completed. Both process and default-domain
    /// flags end up false, and the method always returns 0.
    /// </summary>
    internal unsafe static int UninitializeDefaultDomain(void* cookie)
    {
        _exit_callback();
        ProcessInitialized = false;
        if (NativeStartupDone)
        {
            _cexit();
            __native_startup_state = __enative_startup_state.__uninitialized;
            NativeStartupDone = false;
        }
        InitializedDefaultDomain = false;
        return 0;
    }

    /// <summary>
    /// Runs at most once per domain, and only after initialization: Exchange returns 0 only on the
    /// first call. The decrement decides whether this is the last domain before the callbacks run,
    /// so MarkUninitialized follows only the final one.
    /// </summary>
    [ReliabilityContract(global::System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, global::System.Runtime.ConstrainedExecution.Cer.Success)]
    [PrePrepareMethod]
    internal static void DomainUnload(object source, EventArgs arguments)
    {
        if (Initialized != 0 && Interlocked.Exchange(ref Uninitialized, 1) == 0)
        {
            bool lastAppDomainUnloading = Interlocked.Decrement(ref AppDomainCount) == 0;
            _app_exit_callback();
            if (lastAppDomainUnloading)
            {
                MarkUninitialized();
            }
        }
    }

    /// <summary>
    /// Undoes the app-domain count and runs the exit callbacks after a failed load. Any exception
    /// raised while doing so becomes a nested module load exception that also carries
    /// innerException.
    /// </summary>
    [DebuggerStepThrough]
    [ReliabilityContract(global::System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, global::System.Runtime.ConstrainedExecution.Cer.Success)]
    internal unsafe static void Cleanup(CrtImplementationDetails.LanguageSupport* support, Exception innerException)
    {
        try
        {
            bool lastAppDomainUnloading = Interlocked.Decrement(ref AppDomainCount) == 0;
            UninitializeAppDomain();
            if (lastAppDomainUnloading)
            {
                MarkUninitialized();
            }
        }
        catch (Exception exception)
        {
            ThrowNestedModuleLoadException(innerException, exception);
        }
        catch
        {
            ThrowNestedModuleLoadException(innerException, null);
        }
    }

    /// <summary>
    /// Loads the module's language support. The failure message goes into the GC root first, so
    /// either catch can report it.
    /// </summary>
    [DebuggerStepThrough]
    [ReliabilityContract(global::System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, global::System.Runtime.ConstrainedExecution.Cer.Success)]
    internal unsafe static void LanguageSupportInitialize(CrtImplementationDetails.LanguageSupport* support)
    {
        bool appDomainCountIncremented = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            AssignGcRoot((GcRoot*)support, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            // The increment sits in the finally of an empty try inside a constrained region, so a
            // thread abort cannot fall between incrementing the count and setting the flag.
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref AppDomainCount);
                appDomainCountIncremented = true;
            }
            MarkInitialized(support);
        }
        catch (Exception exception)
        {
            // Cleanup runs only when the count was raised, so a failure before the increment does
            // not decrement someone else's reference.
            if (appDomainCountIncremented) Cleanup(support, exception);
            ThrowModuleLoadException(GcRootToString((GcRoot*)support), exception);
        }
        catch
        {
            if (appDomainCountIncremented) Cleanup(support, null);
            ThrowModuleLoadException(GcRootToString((GcRoot*)support), null);
        }
    }

    internal unsafe static CrtImplementationDetails.LanguageSupport* ConstructLanguageSupport(CrtImplementationDetails.LanguageSupport* cli_this)
    {
        ConstructGcRoot((GcRoot*)cli_this);
        return cli_this;
    }

    internal unsafe static void DestroyLanguageSupport(CrtImplementationDetails.LanguageSupport* cli_this)
    {
        DestroyGcRoot((GcRoot*)cli_this);
    }

    /// <summary>
    /// Allocates a normal GCHandle with a null target and stores its IntPtr as a 32-bit int in the
    /// root's first 4 bytes, the same way every pointer slot in this file is stored.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static GcRoot* ConstructGcRoot(GcRoot* t)
    {
        System.IntPtr gcroot_result = GCHandle.ToIntPtr(GCHandle.Alloc(null));
        *(int*)(t) = (int)(gcroot_result.ToPointer());
        return t;
    }

    /// <summary>
    /// Frees the handle and zeroes the slot, so a later read sees 0 instead of a freed handle.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static void DestroyGcRoot(GcRoot* t)
    {
        System.IntPtr value = new System.IntPtr(*(int*)(t));
        GCHandle temp = (GCHandle)(value);
        temp.Free();
        *(int*)(t) = 0;
    }

    /// <summary>
    /// Only changes the handle's target; the handle itself is kept, so one root can hold a series
    /// of messages.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static GcRoot* AssignGcRoot(GcRoot* root, string r)
    {
        System.IntPtr value = new System.IntPtr(*(int*)(root));
        GCHandle temp = (GCHandle)(value);
        temp.Target = r;
        return root;
    }

    internal unsafe static string GcRootToString(GcRoot* root)
    {
        System.IntPtr value = new System.IntPtr(*(int*)(root));
        GCHandle temp = (GCHandle)(value);
        return (string)(temp.Target);
    }

    /// <summary>
    /// Rebuilds the GCHandle from the raw pointer and boxes it. The caller gets null when no lock
    /// handle exists.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static System.ValueType GetLockHandle()
    {
        if (__lock_handle != null)
        {
            System.IntPtr value = new System.IntPtr(__lock_handle);
            return (System.ValueType)(GCHandle.FromIntPtr(value));
        }
        return null;
    }

    [DebuggerStepThrough]
    internal unsafe static void SetLockObject(object value)
    {
        __lock_handle = null;
        AllocateLockHandle(value);
    }

    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsLockInitialized()
    {
        return GetLockObject() != null;
    }

    /// <summary>
    /// Creates the lock object on first use and resets the count to 0, so the first call leaves the
    /// count at 1.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static void AddLockReference()
    {
        if (!IsLockInitialized())
        {
            object temp = new object();
            SetLockObject(temp);
            _ref_count = 0;
        }
        _ref_count++;
    }

    /// <summary>
    /// When the last reference goes, the lock handle is freed.
    /// </summary>
    [DebuggerStepThrough]
    internal static void RemoveLockReference()
    {
        _ref_count--;
        if (_ref_count == 0) FreeLockHandle();
    }

    [DebuggerStepThrough]
    internal static void EnterLock()
    {
        Monitor.Enter(GetLockObject());
    }

    [DebuggerStepThrough]
    internal static void ExitLock()
    {
        Monitor.Exit(GetLockObject());
    }

    /// <summary>
    /// Enters only when a lock exists and returns whether it did, so callers know whether to call
    /// TryExitLock.
    /// </summary>
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryEnterLock()
    {
        bool entered = false;
        if (IsLockInitialized())
        {
            Monitor.Enter(GetLockObject());
            entered = true;
        }
        return entered;
    }

    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryExitLock()
    {
        bool exited = false;
        if (IsLockInitialized())
        {
            Monitor.Exit(GetLockObject());
            exited = true;
        }
        return exited;
    }

    /// <summary>
    /// Adds a reference and then checks that the lock object exists; the exit-list setup below
    /// depends on this result.
    /// </summary>
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool InitializeLock()
    {
        AddLockReference();
        return IsLockInitialized();
    }

    [DebuggerStepThrough]
    internal static void ReleaseLock()
    {
        _ref_count--;
        if (_ref_count == 0) FreeLockHandle();
    }

    /// <summary>
    /// Sets up the process exit list: 128 bytes of HGlobal memory, begin and end both set to its
    /// encoded address to mark an empty list, and a capacity of 32 four-byte entries. Returns 1
    /// only if the lock was set up.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static int _initatexit_m()
    {
        bool expected = true;
        int result = 0;
        if (InitializeLock() == expected)
        {
            System.IntPtr first = Marshal.AllocHGlobal(1 << 7);
            __onexitbegin_process = (delegate*<void>*)(_encode_pointer(first.ToPointer()));
            __onexitend_process = __onexitbegin_process;
            __exit_list_size_process = 1u << 5;
            result = 1;
        }
        return result;
    }

    /// <summary>
    /// Same setup for the app-domain list, but it returns 1 even when the lock was not set up and
    /// no list was allocated.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static int _initatexit_app_domain()
    {
        bool expected = true;
        if (InitializeLock() == expected)
        {
            System.IntPtr first = Marshal.AllocHGlobal(1 << 7);
            __onexitbegin_app_domain = (delegate*<void>*)(_encode_pointer(first.ToPointer()));
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 1u << 5;
        }
        return 1;
    }

    /// <summary>
    /// Gets the handle of the module that defines ThisModule, against which the tokens below are
    /// resolved.
    /// </summary>
    [DebuggerStepThrough]
    internal static System.ModuleHandle GetThisModuleHandle()
    {
        return typeof(CrtImplementationDetails.ThisModule).Module.ModuleHandle;
    }

    /// <summary>
    /// Takes the pointer's value as a metadata method token, resolves it in this module and returns
    /// the method's native entry point as a callable pointer.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
    {
        System.IntPtr pfn;
        System.RuntimeMethodHandle rmh;
        ModuleHandle moduleHandle = GetThisModuleHandle();
        rmh = moduleHandle.ResolveMethodHandle((int)(void*)(methodToken));
        pfn = rmh.GetFunctionPointer();
        return (delegate*<void*>)(pfn.ToPointer());
    }
}
